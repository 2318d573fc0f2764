using System.Linq;

using Carbon.Core;
using Carbon.Core.Entities;
using Carbon.Core.Grid;
using Carbon.Core.Map;
using Carbon.Core.Numerics.Q64;
using Carbon.Core.Pathfinding;
using Carbon.Core.Services;
using Carbon.Simulation;
using Carbon.Simulation.Data;

namespace Game.Gameplay.Tests
{
    /// <summary>
    /// Does the engine's part for the tests. The map is 8 cells wide with cells 2 units across, and
    /// each cell's height is half its id. Slots 0, 1 and 3 are filled, with commanders labelled by
    /// slot; the level has start locations for slots 0 and 1 only.
    /// </summary>
    static class TestHost
    {
        public static readonly Suid PopulationCapBuffID = new Suid(42);
        public static readonly BuffAttributes PopulationCapBuff = new BuffAttributes();

        /// <summary>
        /// Heights run 0, 0.5, 1 and so on over 64 cells; the tests read cell (x, y) as id y*8+x,
        /// so cell (1, 1) has height 4.5.
        /// </summary>
        public static RTSGameMap MakeMap() => new RTSGameMap(new GridRect(8, 2), new HeightGridLayer(Enumerable.Range(0, 64).Select(cellId => (Real)(cellId * 0.5)).ToArray()), new AnchorGridLayer<Sim>(), new PathfindingGridLayer());

        public static OrcaSimulation Create(Suid populationCapBuffID, bool withAIAttributes = true)
        {
            // One loadout for both start locations: the Depot sits on the spawn point, the
            // Rifleman is offset by (1, 0.5), and the Sniper's requirement is never met.
            var loadout = new PlayerSpawnLoadout
            {
                StartingEntities = new[]
                {
                    new PlayerSpawnLoadout.PlaceableEntityLocation { EntityBlueprint = new EntityBlueprint("Depot", new ConstructionAttributes { TagRequiredToBuildOn = new Suid(7) }) },
                    new PlayerSpawnLoadout.PlaceableEntityLocation { EntityBlueprint = new EntityBlueprint("Rifleman", new ConstructionAttributes()), OffsetFromSpawn = new Vector2(1, 0.5) },
                    new PlayerSpawnLoadout.PlaceableEntityLocation { EntityBlueprint = new EntityBlueprint("Sniper"), SpawnRequirement = new RequirementBase(false) },
                },
            };
            // Only two start locations exist, so filled slot 3 gets none. The Refinery belongs to
            // slot 1, the Rock and Watchtower to no slot, and the Crate to slot 0 behind an unmet
            // requirement.
            var level = new LevelAttributes
            {
                StartLocations = new[]
                {
                    new LevelAttributes.LoadoutLocation { Loadout = loadout, MapLocation = (1, 1), Orientation = GridCellNeighbour.North },
                    new LevelAttributes.LoadoutLocation { Loadout = loadout, MapLocation = (5, 6), Orientation = GridCellNeighbour.West },
                },
                PlacedEntitiesLayer = new LevelAttributes.PlaceableEntityLayer
                {
                    PlacedEntities = new[]
                    {
                        Placed("Refinery", 1, 3, 4, null, "refinery", new SightAttributes()),
                        Placed("Rock", -1, 6, 2, new RequirementBase(true), null),
                        Placed("Watchtower", -1, 2, 2, null, "watchtower", new SightAttributes()),
                        Placed("Crate", 0, 4, 4, new RequirementBase(false), "crate"),
                    },
                },
            };
            var slotAttributes = new PlayerSlotAttributes { ConsumesStartLocation = true };
            // All four slots share one attributes object, and each commander's blueprint label
            // carries its slot number.
            var slots = new[] { 0, 1, 2, 3 }.Select(slot => new PlayerLoadoutSlot { Filled = slot != 2, SlotAttributes = slotAttributes, CommanderBlueprint = new EntityBlueprint("Commander " + slot) }).ToArray();
            // The AI attributes service lives only in this parent context, so the tests can check
            // the fallback lookup and, with withAIAttributes false, the failure in SetUp.
            var parentContext = new ServiceContext("host", null);
            if (withAIAttributes)
                parentContext.AddService(new AIAttributesService(new DolphinAIAttributes()));

            // The buff id passed in goes into the settings and may differ from
            // PopulationCapBuffID, which is always the one stored in the AttributeDB; the theory
            // test relies on that.
            var settings = new OrcaSessionSettings(50, 100, 1000, 32, slots, null, level, 4, 1234, true, false, populationCapBuffID, 500, 300);
            var simulation = new OrcaSimulation(settings, parentContext);
            simulation.AttributeDB.Add(PopulationCapBuffID, PopulationCapBuff);
            ((IUse<PlayerSlotManager>)simulation).Bind(new PlayerSlotManager());
            ((IUse<SightChecker>)simulation).Bind(new SightChecker());
            ((IUse<RTSGameMap>)simulation).Bind(MakeMap());
            ((IUse<GameAttributes>)simulation).Bind(new GameAttributes());
            ((IUse<ReporterService>)simulation).Bind(new ReporterService());
            ((IUse<TeamMap>)simulation).Bind(new TeamMap());
            simulation.Bind(level);
            return simulation;
        }

        public static OrcaSimulation Start(Suid populationCapBuffID)
        {
            OrcaSimulation simulation = Create(populationCapBuffID);
            simulation.SetUp();
            simulation.PostSetUp();
            return simulation;
        }

        /// <summary>
        /// Every placed object faces South, and any extra elements go into its blueprint.
        /// </summary>
        static LevelAttributes.PlaceableEntityDescriptor Placed(string name, int playerSlot, int cellX, int cellY, RequirementBase spawnRequirement, string scriptVariableName, params object[] elements) => new LevelAttributes.PlaceableEntityDescriptor
        {
            PlayerSlot = playerSlot,
            EntityBlueprint = new EntityBlueprint(name, elements),
            CellX = cellX,
            CellY = cellY,
            Orientation = GridCellNeighbour.South,
            SpawnRequirement = spawnRequirement,
            ScriptVariableName = scriptVariableName,
        };
    }
}
