// A plain stand-in for the Carbon engine's simulation, services and level data, which can't be had:
// see README.md. It runs no tick; it keeps what the game hands it, for the host to read.
using System;
using System.Collections.Generic;

using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Collections;
using Carbon.Core.Entities;
using Carbon.Core.Events;
using Carbon.Core.Grid;
using Carbon.Core.Map;
using Carbon.Core.Numerics.Q64;
using Carbon.Core.Pathfinding;
using Carbon.Core.Services;
using Carbon.Core.Utility.Profiler;
using Carbon.Simulation.Data;

namespace Carbon.Simulation
{
    /// <summary>
    /// Names the simulation in the engine's generic types.
    /// </summary>
    public sealed class Sim;

    public enum SimProfilerCategory
    {
    }

    public sealed class SimCreationPayload
    {
        public Entity<Sim> CommanderEntity;
        public Entity<Sim> ParentEntity;
        public bool HasPosition;
        public Vector3 Position;
        public bool HasOrientation;
        public Orientation2 Orientation;
    }

    public class SimulationBaseSettings(
        int millisecondsPerTick,
        int millisecondsPerSyncTick,
        int maxEntities,
        int maxComponentsPerEntity,
        PlayerLoadoutSlot[] playerLoadouts,
        IClock wallClock,
        int maxBackloggedTicks,
        int rngSeed,
        bool randomStartLocations)
    {
        public Real DeltaTime => millisecondsPerTick / 1000.0;

        public int TicksPerSecond => 1000 / millisecondsPerTick;

        public PlayerLoadoutSlot[] PlayerLoadouts => playerLoadouts;

        public int RngSeed => rngSeed;
    }

    /// <summary>
    /// Keeps what the game hands its entity system, numbers each entity that it is asked to make
    /// and records the buffs pushed on them.
    /// </summary>
    public abstract class SimulationBase(SimulationBaseSettings settings)
    {
        protected ScopeBasedProfiler<SimProfilerCategory> mProfiler;

        public readonly List<(Entity<Sim> Entity, EntityMakerPayload<SimCreationPayload> Payload)> MadeEntities = new List<(Entity<Sim>, EntityMakerPayload<SimCreationPayload>)>();
        public readonly List<(Entity<Sim> Entity, BuffAttributes Buff)> PushedBuffs = new List<(Entity<Sim>, BuffAttributes)>();

        public SimulationBaseSettings Settings => settings;

        public Random SimRNG { get; private set; }

        public AttributeDB AttributeDB { get; } = new AttributeDB();

        public EventSystem EventSystem { get; } = new EventSystem();

        public ServiceContext EntityServiceContext { get; private set; }

        public Dictionary<Type, List<EntityInitializer<Sim>>> EntityInitializers { get; private set; }

        public Collection<Processor<Sim, SimCreationPayload>> EntityProcessors { get; private set; }

        public virtual void SetUp()
        {
            mProfiler = new ScopeBasedProfiler<SimProfilerCategory>();
            SimRNG = new Random(settings.RngSeed);
        }

        public virtual void PostSetUp()
        {
        }

        public virtual void TearDown()
        {
        }

        protected void InitializeEntitySystem(ServiceContext serviceContext, Dictionary<Type, List<EntityInitializer<Sim>>> initializers, Collection<Processor<Sim, SimCreationPayload>> processors)
        {
            EntityServiceContext = serviceContext;
            EntityInitializers = initializers;
            EntityProcessors = processors;
        }

        protected Entity<Sim> MakeAndInitializeEntity(EntityMakerPayload<SimCreationPayload> payload)
        {
            var entity = new Entity<Sim>(MadeEntities.Count + 1);
            MadeEntities.Add((entity, payload));
            return entity;
        }
    }

    public class RequirementValidator<T>;

    public sealed class SimRequirementValidator(
        SightChecker sightChecker,
        PathfindingGridLayer defaultGridLayer,
        RTSGameMap rtsGameMap,
        EntityProximityService entityProximityService,
        SimulationBase simulation,
        ReporterService reporterService,
        ScopeBasedProfiler<SimProfilerCategory> profiler,
        DolphinAIAttributes aiAttributes,
        GameAttributes gameAttributes,
        TeamMap teamMap,
        LevelAttributes levelAttributes) : RequirementValidator<Sim>;

    public sealed record RequirementContext<T>(Entity<T> Source, Entity<T> Target);

    /// <summary>
    /// A requirement whose answer the host gives it.
    /// </summary>
    public class RequirementBase(bool met)
    {
        public bool Met => met;
    }

    public static class RequirementHelper<T>
    {
        /// <summary>
        /// The stand-in has no rules of its own: the answer is the requirement's, whatever the
        /// validator, the context and the two flags.
        /// </summary>
        public static bool CheckRequirements(RequirementValidator<T> validator, RequirementContext<T> context, RequirementBase requirement, bool firstFlag, bool secondFlag) => requirement.Met;
    }

    public enum ModificationOperation
    {
        Push,
    }

    public static class ModifyBuffAction
    {
        /// <summary>
        /// Records each buff as pushed on the entity; the stand-in applies none.
        /// </summary>
        public static void Execute(Entity<Sim> entity, BuffAttributes[] buffs, ModificationOperation operation, SimulationBase simulation)
        {
            foreach (BuffAttributes buff in buffs)
                simulation.PushedBuffs.Add((entity, buff));
        }
    }

    /// <summary>
    /// Which entity controls each player slot.
    /// </summary>
    public sealed class PlayerSlotManager
    {
        private readonly Dictionary<int, Entity<Sim>> mControlEntities = new Dictionary<int, Entity<Sim>>();

        public void SetControlEntityForPlayerSlot(int playerSlot, Entity<Sim> entity) => mControlEntities[playerSlot] = entity;

        public Entity<Sim> GetControlEntityByPlayerSlot(int playerSlot) => mControlEntities.GetValueOrDefault(playerSlot);
    }

    public sealed class DolphinAIAttributes;

    public sealed class AIAttributesService(DolphinAIAttributes aiAttributes)
    {
        public DolphinAIAttributes AIAttributes => aiAttributes;
    }

    public interface IFrameController;

    public sealed class SightChecker;

    public sealed class GameAttributes;

    public sealed class ReporterService;

    public sealed class TeamMap;

    public sealed class EntityProximityService(ScopeBasedProfiler<SimProfilerCategory> profiler);

    public abstract class GameStatsUpdaterServiceBase;

    public sealed class SimGameStatsUpdaterService : GameStatsUpdaterServiceBase;
}

namespace Carbon.Simulation.Data
{
    public sealed class PlayerSlotAttributes
    {
        public bool ConsumesStartLocation;
    }

    /// <summary>
    /// A player slot of the session; a filled one brings the blueprint of its commander.
    /// </summary>
    public sealed class PlayerLoadoutSlot
    {
        public bool Filled;
        public PlayerSlotAttributes SlotAttributes;
        public EntityBlueprint CommanderBlueprint;
    }

    public sealed class PlayerSpawnLoadout
    {
        public PlaceableEntityLocation[] StartingEntities;

        public sealed class PlaceableEntityLocation
        {
            public EntityBlueprint EntityBlueprint;
            public Vector2 OffsetFromSpawn;
            public AttributeReference<RequirementBase> SpawnRequirement;
        }
    }

    public sealed class GameModeAttributes;

    public sealed class LevelAttributes
    {
        public LoadoutLocation[] StartLocations;
        public AttributeReference<PlaceableEntityLayer> PlacedEntitiesLayer;
        public AttributeReference<PlaceableEntityLayer> PowerUpEntitiesLayer;
        public GameModeAttributes GameModeAttributes;

        /// <summary>
        /// A start location: a loadout, the map cell where it stands and the way it faces.
        /// </summary>
        public sealed class LoadoutLocation
        {
            public object Loadout;
            public (int X, int Y) MapLocation;
            public GridCellNeighbour Orientation;
        }

        public sealed class PlaceableEntityLayer
        {
            public PlaceableEntityDescriptor[] PlacedEntities;
        }

        /// <summary>
        /// An object placed in the level; a player slot of -1 leaves it unowned.
        /// </summary>
        public sealed class PlaceableEntityDescriptor
        {
            public int PlayerSlot;
            public EntityBlueprint EntityBlueprint;
            public int CellX;
            public int CellY;
            public GridCellNeighbour Orientation;
            public AttributeReference<RequirementBase> SpawnRequirement;
            public string ScriptVariableName;
        }
    }
}
