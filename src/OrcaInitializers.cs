/*
 * Builds a lookup from each entity attribute type to the ordered list of initializers that set up
 * that part of an entity in the simulation. One static method takes the simulation and its
 * surrounding dependencies and hands each initializer factory only the pieces it needs. Most keys
 * map to a single initializer. Some entries reuse a ready `Initializer` member, while others are
 * built by calls that take the simulation, profiler, service context, requirement validator, map
 * grid rectangle, simulation RNG or session caps. The caller gets back a new dictionary on every
 * call and can look up initializers by attribute type.
 */
using System;
using System.Collections.Generic;
using Carbon.Core.Map;
using Carbon.Core.Services;
using Carbon.Core.Utility.Profiler;
using Carbon.Simulation;
using Carbon.Simulation.BehaviourTree;
using Carbon.Simulation.Data;

namespace Game.Gameplay;

/// <summary>
/// The registry is written as a collection initializer, so each entry goes through
/// `Dictionary.Add`, and a key listed twice would throw `ArgumentException` when the registry is
/// built. The list for each key keeps its written order. For `CommanderAttributes`, that means the
/// commander initializer comes first and the commander relation initializer second. The initializer
/// for `ConstructionAttributes` is `PlacementInitializer`, so keys and initializer names do not
/// always match. When adding an attribute type, check which initializer the code actually pairs
/// with it, not what the names suggest. `ResourceNodeInitializer` is the one entry that reads
/// session settings, taking its fuel and materials starting caps from `orcaSettings`.
/// </summary>
public static class OrcaInitializers
{
    /// <summary>
    /// Construct initializer registry from any dependencies passed in
    /// </summary>
    public static Dictionary<Type, List<EntityInitializer<Sim>>> ConstructInitializerRegistry(
        OrcaSimulation simulation,
        ScopeBasedProfiler<SimProfilerCategory> profiler,
        IFrameController frameController,
        SimRequirementValidator requirementValidator,
        RTSGameMap rtsGameMap,
        ServiceContext serviceContext,
        OrcaSessionSettings orcaSettings, GameAttributes gameAttributes) =>
            new Dictionary<Type, List<EntityInitializer<Sim>>>(44)
            {
                { typeof(BuffableAttributes), new List<EntityInitializer<Sim>>() { BuffableInitializer<Sim>.CreateInitializer(simulation, simulation.AttributeDB, true) } },
                { typeof(TagsAttributes), new List<EntityInitializer<Sim>>() { TagsComponentInitializer<Sim>.Initializer } },
                { typeof(FogOfWarAttributes), new List<EntityInitializer<Sim>>() { FogOfWarInitializer.CreateInitializer(simulation) } },
                { typeof(AbilityOrdersAttributes), new List<EntityInitializer<Sim>>() { AbilityOrdersInitializer.Initializer } },
                { typeof(MoverAttributes), new List<EntityInitializer<Sim>>() { MoverInitializer.CreateInitializer(simulation) } },
                { typeof(PathfindingAttributes), new List<EntityInitializer<Sim>>() { PathfindingInitializer.Initializer } },
                { typeof(InventoryLoadoutAttributes), new List<EntityInitializer<Sim>>() { StoreInitializer<Sim>.CreateInitializer(simulation) } },
                { typeof(ShapeAttributes), new List<EntityInitializer<Sim>>() { ShapeInitializer.Create(simulation.SimRNG) } },
                { typeof(RTSCollisionAttributes), new List<EntityInitializer<Sim>>() { RTSCollisionInitializer.Initializer } },
                { typeof(AdjacencyAttributes), new List<EntityInitializer<Sim>>() { AdjacencyInitializer.CreateInitializer(simulation) } },
                { typeof(GridConnectivityModifierAttributes), new List<EntityInitializer<Sim>>() { GridConnectivityModifierInitializer.CreateInitializer(rtsGameMap.GridRect, simulation) } },
                { typeof(WeaponEntityArrayAttributes), new List<EntityInitializer<Sim>>() { WeaponEntityArrayInitializer.CreateInitializer(simulation, profiler) } },
                { typeof(WeaponAttributes), new List<EntityInitializer<Sim>>() { WeaponInitializer.CreateInitializer(simulation) } },
                { typeof(CommanderAttributes), new List<EntityInitializer<Sim>>() { CommanderInitializer<Sim>.Create(simulation), CommanderRelationInitializer<Sim>.Initializer } },
                { typeof(TrickleAttributesCollection), new List<EntityInitializer<Sim>>() { TrickleInitializer.CreateInitializer(simulation) } },
                { typeof(ProductionLoadoutAttributes), new List<EntityInitializer<Sim>>() { ProductionInitializer.CreateInitializer(simulation) } },
                { typeof(AbilityCollectionAttributes), new List<EntityInitializer<Sim>>() { AbilityCollectionInitializer.CreateInitializer(simulation) } },
                { typeof(ConstructorAttributes), new List<EntityInitializer<Sim>>() { ConstructorAttributesInitializer.CreateInitializer() } },
                { typeof(ActionCollectionAttributes), new List<EntityInitializer<Sim>>() { ActionCollectionInitializer.CreateInitializer(simulation) } },
                { typeof(SightAttributes), new List<EntityInitializer<Sim>>() { SightInitializer.Initializer } },
                { typeof(TriggerVolumesAttributes), new List<EntityInitializer<Sim>>() { TriggerVolumeInitializer.CreateInitializer(simulation, serviceContext, requirementValidator) } },
                { typeof(EntityRegistryCollectionAttributes), new List<EntityInitializer<Sim>>() { EntityRegistryCollectionInitializer<Sim>.Initializer } },
                { typeof(PowerGridProviderAttributes), new List<EntityInitializer<Sim>>() { PowerGridProviderInitializer.CreateInitializer(simulation) } },
                { typeof(InteractionAttributes), new List<EntityInitializer<Sim>>() { InteractionInitializer.CreateInitializer(simulation) } },
                { typeof(CapturableAttributes), new List<EntityInitializer<Sim>>() { CapturableInitializer.CreateInitializer(simulation, serviceContext, requirementValidator) } },
                { typeof(EntityActivationAttributes), new List<EntityInitializer<Sim>>() { EntityActivationInitializer.CreateInitializer(simulation) } },
                { typeof(EntityModeAttributes), new List<EntityInitializer<Sim>>() { EntityModeInitializer.Initializer } },
                { typeof(PowerUpAttributes), new List<EntityInitializer<Sim>>() { PowerUpInitializer.CreateInitializer() } },
                { typeof(ArmorAttributes), new List<EntityInitializer<Sim>>() { ArmorInitializer.Initializer } },
                { typeof(HeightAttributes), new List<EntityInitializer<Sim>>() { HeightInitializer.Initializer } },
                { typeof(AnchorGridAttributes), new List<EntityInitializer<Sim>>() { AnchorGridInitializer<Sim>.Initializer } },
                { typeof(ConstructionAttributes), new List<EntityInitializer<Sim>>() { PlacementInitializer.Initializer } },
                { typeof(ProjectileAttributes), new List<EntityInitializer<Sim>>() { ProjectileInitializer.CreateInitializer(simulation) } },
                { typeof(ParabolicAttributes), new List<EntityInitializer<Sim>>() { ParabolicInitializer.Initializer } },
                { typeof(VerticalParabolicAttributes), new List<EntityInitializer<Sim>>() { VerticalParabolicInitializer.Initializer } },
                { typeof(AggroReactionAttributes), new List<EntityInitializer<Sim>>() { AggroReactionInitializer.Initializer } },
                { typeof(AggroAttributes), new List<EntityInitializer<Sim>>() { AggroInitializer.Initializer } },
                { typeof(HarvesterAttributes), new List<EntityInitializer<Sim>>() { HarvesterInitializer.CreateInitializer(simulation) } },
                { typeof(DropOffAttributes), new List<EntityInitializer<Sim>>() { DropOffInitializer.CreateInitializer(simulation) } },
                { typeof(ResourceNodeAttributes), new List<EntityInitializer<Sim>>() { ResourceNodeInitializer.CreateInitializer(simulation, orcaSettings.FuelInitCap, orcaSettings.MaterialsInitCap, gameAttributes) } },
                { typeof(PopulationAttributes), new List<EntityInitializer<Sim>>() { PopulationInitializer.CreateInitializer(simulation) } },
                { typeof(GarrisonAttributes), new List<EntityInitializer<Sim>>() { GarrisonInitializer.CreateInitializer(simulation) } },
                { typeof(SplineFollowingAttributes), new List<EntityInitializer<Sim>>() { SplineFollowingInitializer.CreateInitializer(simulation) } },
                { typeof(TierTechAttributes), new List<EntityInitializer<Sim>>() { TierTechInitializer.Initializer }},
                { typeof(AIBehaviourTreeAttributes), new List<EntityInitializer<Sim>>() { BehaviourTreeInitializer.Initializer }},
                { typeof(CamouflageProviderAttributes), new List<EntityInitializer<Sim>>() { CamouflageProviderInitializer.Initializer }},
            };
}
