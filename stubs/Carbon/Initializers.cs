// A plain stand-in for the Carbon engine's entity initializers and attribute types, which can't be
// had: see README.md. Each initializer takes what it is handed and does no work.
using System;

using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Grid;
using Carbon.Core.Numerics.Q64;
using Carbon.Core.Services;
using Carbon.Core.Utility.Profiler;

namespace Carbon.Simulation
{
    public class EntityInitializer<T>;

    public sealed class BuffableInitializer<T> : EntityInitializer<T>
    {
        public static BuffableInitializer<T> CreateInitializer(SimulationBase simulation, AttributeDB attributeDB, bool enabled) => new();
    }

    public sealed class TagsComponentInitializer<T> : EntityInitializer<T>
    {
        public static readonly TagsComponentInitializer<T> Initializer = new();
    }

    public sealed class FogOfWarInitializer : EntityInitializer<Sim>
    {
        public static FogOfWarInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class AbilityOrdersInitializer : EntityInitializer<Sim>
    {
        public static readonly AbilityOrdersInitializer Initializer = new();
    }

    public sealed class MoverInitializer : EntityInitializer<Sim>
    {
        public static MoverInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class PathfindingInitializer : EntityInitializer<Sim>
    {
        public static readonly PathfindingInitializer Initializer = new();
    }

    public sealed class StoreInitializer<T> : EntityInitializer<T>
    {
        public static StoreInitializer<T> CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class ShapeInitializer : EntityInitializer<Sim>
    {
        public static ShapeInitializer Create(Random simRNG) => new();
    }

    public sealed class RTSCollisionInitializer : EntityInitializer<Sim>
    {
        public static readonly RTSCollisionInitializer Initializer = new();
    }

    public sealed class AdjacencyInitializer : EntityInitializer<Sim>
    {
        public static AdjacencyInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class GridConnectivityModifierInitializer : EntityInitializer<Sim>
    {
        public static GridConnectivityModifierInitializer CreateInitializer(GridRect gridRect, SimulationBase simulation) => new();
    }

    public sealed class WeaponEntityArrayInitializer : EntityInitializer<Sim>
    {
        public static WeaponEntityArrayInitializer CreateInitializer(SimulationBase simulation, ScopeBasedProfiler<SimProfilerCategory> profiler) => new();
    }

    public sealed class WeaponInitializer : EntityInitializer<Sim>
    {
        public static WeaponInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class CommanderInitializer<T> : EntityInitializer<T>
    {
        public static CommanderInitializer<T> Create(SimulationBase simulation) => new();
    }

    public sealed class CommanderRelationInitializer<T> : EntityInitializer<T>
    {
        public static readonly CommanderRelationInitializer<T> Initializer = new();
    }

    public sealed class TrickleInitializer : EntityInitializer<Sim>
    {
        public static TrickleInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class ProductionInitializer : EntityInitializer<Sim>
    {
        public static ProductionInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class AbilityCollectionInitializer : EntityInitializer<Sim>
    {
        public static AbilityCollectionInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class ConstructorAttributesInitializer : EntityInitializer<Sim>
    {
        public static ConstructorAttributesInitializer CreateInitializer() => new();
    }

    public sealed class ActionCollectionInitializer : EntityInitializer<Sim>
    {
        public static ActionCollectionInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class SightInitializer : EntityInitializer<Sim>
    {
        public static readonly SightInitializer Initializer = new();
    }

    public sealed class TriggerVolumeInitializer : EntityInitializer<Sim>
    {
        public static TriggerVolumeInitializer CreateInitializer(SimulationBase simulation, ServiceContext serviceContext, SimRequirementValidator requirementValidator) => new();
    }

    public sealed class EntityRegistryCollectionInitializer<T> : EntityInitializer<T>
    {
        public static readonly EntityRegistryCollectionInitializer<T> Initializer = new();
    }

    public sealed class PowerGridProviderInitializer : EntityInitializer<Sim>
    {
        public static PowerGridProviderInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class InteractionInitializer : EntityInitializer<Sim>
    {
        public static InteractionInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class CapturableInitializer : EntityInitializer<Sim>
    {
        public static CapturableInitializer CreateInitializer(SimulationBase simulation, ServiceContext serviceContext, SimRequirementValidator requirementValidator) => new();
    }

    public sealed class EntityActivationInitializer : EntityInitializer<Sim>
    {
        public static EntityActivationInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class EntityModeInitializer : EntityInitializer<Sim>
    {
        public static readonly EntityModeInitializer Initializer = new();
    }

    public sealed class PowerUpInitializer : EntityInitializer<Sim>
    {
        public static PowerUpInitializer CreateInitializer() => new();
    }

    public sealed class ArmorInitializer : EntityInitializer<Sim>
    {
        public static readonly ArmorInitializer Initializer = new();
    }

    public sealed class HeightInitializer : EntityInitializer<Sim>
    {
        public static readonly HeightInitializer Initializer = new();
    }

    public sealed class AnchorGridInitializer<T> : EntityInitializer<T>
    {
        public static readonly AnchorGridInitializer<T> Initializer = new();
    }

    public sealed class PlacementInitializer : EntityInitializer<Sim>
    {
        public static readonly PlacementInitializer Initializer = new();
    }

    public sealed class ProjectileInitializer : EntityInitializer<Sim>
    {
        public static ProjectileInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class ParabolicInitializer : EntityInitializer<Sim>
    {
        public static readonly ParabolicInitializer Initializer = new();
    }

    public sealed class VerticalParabolicInitializer : EntityInitializer<Sim>
    {
        public static readonly VerticalParabolicInitializer Initializer = new();
    }

    public sealed class AggroReactionInitializer : EntityInitializer<Sim>
    {
        public static readonly AggroReactionInitializer Initializer = new();
    }

    public sealed class AggroInitializer : EntityInitializer<Sim>
    {
        public static readonly AggroInitializer Initializer = new();
    }

    public sealed class HarvesterInitializer : EntityInitializer<Sim>
    {
        public static HarvesterInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class DropOffInitializer : EntityInitializer<Sim>
    {
        public static DropOffInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class ResourceNodeInitializer : EntityInitializer<Sim>
    {
        public static ResourceNodeInitializer CreateInitializer(SimulationBase simulation, Real fuelInitCap, Real materialsInitCap, GameAttributes gameAttributes) => new();
    }

    public sealed class PopulationInitializer : EntityInitializer<Sim>
    {
        public static PopulationInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class GarrisonInitializer : EntityInitializer<Sim>
    {
        public static GarrisonInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class SplineFollowingInitializer : EntityInitializer<Sim>
    {
        public static SplineFollowingInitializer CreateInitializer(SimulationBase simulation) => new();
    }

    public sealed class TierTechInitializer : EntityInitializer<Sim>
    {
        public static readonly TierTechInitializer Initializer = new();
    }

    public sealed class CamouflageProviderInitializer : EntityInitializer<Sim>
    {
        public static readonly CamouflageProviderInitializer Initializer = new();
    }
}

namespace Carbon.Simulation.BehaviourTree
{
    public sealed class AIBehaviourTreeAttributes;

    public sealed class BehaviourTreeInitializer : EntityInitializer<Sim>
    {
        public static readonly BehaviourTreeInitializer Initializer = new();
    }
}

namespace Carbon.Simulation.Data
{
    public sealed class BuffAttributes;

    public sealed class SightAttributes;

    /// <summary>
    /// A structure's construction data; TagRequiredToBuildOn is Empty where it builds on any ground.
    /// </summary>
    public sealed class ConstructionAttributes
    {
        public Suid TagRequiredToBuildOn;
    }

    public sealed class BuffableAttributes;

    public sealed class TagsAttributes;

    public sealed class FogOfWarAttributes;

    public sealed class AbilityOrdersAttributes;

    public sealed class MoverAttributes;

    public sealed class PathfindingAttributes;

    public sealed class InventoryLoadoutAttributes;

    public sealed class ShapeAttributes;

    public sealed class RTSCollisionAttributes;

    public sealed class AdjacencyAttributes;

    public sealed class GridConnectivityModifierAttributes;

    public sealed class WeaponEntityArrayAttributes;

    public sealed class WeaponAttributes;

    public sealed class CommanderAttributes;

    public sealed class TrickleAttributesCollection;

    public sealed class ProductionLoadoutAttributes;

    public sealed class AbilityCollectionAttributes;

    public sealed class ConstructorAttributes;

    public sealed class ActionCollectionAttributes;

    public sealed class TriggerVolumesAttributes;

    public sealed class EntityRegistryCollectionAttributes;

    public sealed class PowerGridProviderAttributes;

    public sealed class InteractionAttributes;

    public sealed class CapturableAttributes;

    public sealed class EntityActivationAttributes;

    public sealed class EntityModeAttributes;

    public sealed class PowerUpAttributes;

    public sealed class ArmorAttributes;

    public sealed class HeightAttributes;

    public sealed class AnchorGridAttributes;

    public sealed class ProjectileAttributes;

    public sealed class ParabolicAttributes;

    public sealed class VerticalParabolicAttributes;

    public sealed class AggroReactionAttributes;

    public sealed class AggroAttributes;

    public sealed class HarvesterAttributes;

    public sealed class DropOffAttributes;

    public sealed class ResourceNodeAttributes;

    public sealed class PopulationAttributes;

    public sealed class GarrisonAttributes;

    public sealed class SplineFollowingAttributes;

    public sealed class TierTechAttributes;

    public sealed class CamouflageProviderAttributes;
}
