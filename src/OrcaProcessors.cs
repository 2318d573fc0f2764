/*
 * Builds the set of per-entity processors that the Sim entity system is initialized with, in one
 * fixed order of insertion. It reads the map's grid rectangle, height layer and anchor layer once
 * and hands those same references to every processor that works on map data. The simulation's
 * settings, shared random number source and level data are passed to the processors that need
 * them, and a single requirement validator is shared by every processor that checks requirements.
 * MakeProcessors is called from OrcaSimulation.SetUp after the validator and proximity service
 * exist, since both go straight into processor constructors.
 */
using Carbon;
using Carbon.Attributes;
using Carbon.Core.Collections;
using Carbon.Core.Grid;
using Carbon.Core.Map;
using Carbon.Simulation;
using Carbon.Simulation.SaveLoad;

namespace Game.Gameplay
{
    public static class OrcaProcessors
    {
        /// <summary>
        /// Every call builds new processor instances, so each simulation gets its own set. All four
        /// arguments must already be set up, because they are stored or used by the constructors
        /// below and not looked up later.
        /// </summary>
        public static Collection<Processor<Sim, SimCreationPayload>> MakeProcessors(
            OrcaSimulation simulation,
            SimRequirementValidator requirementValidator,
            EntityProximityService entityProximityService,
            RTSGameMap rtsGameMap)
        {
            // Reads the grid rectangle once and passes it to every map-aware processor, so they
            // all agree on cell size and bounds.
            var gridRect = rtsGameMap.GridRect;
            // One height layer instance is shared by the grid offset, projectile, height and
            // adjacency processors, so they read the same heights.
            var heightGridLayer = rtsGameMap.GetLayer<HeightGridLayer>();
            // The anchor layer is typed to Sim entities and shared by the anchor grid and
            // adjacency processors below.
            var anchorGridLayer = rtsGameMap.GetLayer<AnchorGridLayer<Sim>>();

            // The collection keeps processors in the order they are added here, so moving a line
            // changes where that processor sits in the list handed to the entity system.
            var list = new Collection<Processor<Sim, SimCreationPayload>>(65);
            list.Add(new SuspendedProcessor());
            list.Add(new BuffableProcessor());
            list.Add(new GridOffsetProcessor(gridRect, heightGridLayer));
            list.Add(new GridConnectivityModifierProcessor(gridRect));
            list.Add(new TechTreeProcessor());
            list.Add(new TierTechProcessor());
            // The same proximity service instance goes to the targeting state machine further
            // down, so both see the same proximity data.
            list.Add(new TargetPartitionProcessor(entityProximityService, requirementValidator));
            list.Add(new SightProcessor());
            list.Add(new CommanderRelationProcessor());
            // Some processors take Settings.DeltaTime and others OrcaSettings.DeltaTime.
            // OrcaSettings is only Settings cast to OrcaSessionSettings, so both read from the
            // same settings object.
            list.Add(new CapturableProcessor(simulation.Settings.DeltaTime, requirementValidator));
            list.Add(new EntityActivationProcessor(simulation.Settings.DeltaTime, requirementValidator));
            list.Add(new FogOfWarProcessor(simulation.Settings.DeltaTime));
            list.Add(new SnapshotCollectionProcessor());
            list.Add(new ResourceReporterProcessor());
            list.Add(new EntityTrackerReporterProcessor());
            list.Add(new InfluenceMapProcessor(requirementValidator, simulation.OrcaSettings.DeltaTime));
            // SimRNG is one shared source passed to several AI, action, script, weapon, spreading,
            // collision and power-up processors, so every draw each of them makes comes from the
            // same sequence.
            list.Add(new AITacticalProcessor(simulation.SimRNG, requirementValidator));
            list.Add(new AIGroupProcessor(requirementValidator, simulation.OrcaSettings.DeltaTime, simulation.SimRNG));
            list.Add(new RepulsorProcessor(simulation.Settings.DeltaTime));
            list.Add(new AIInfrastructureProcessor(requirementValidator, simulation.SimRNG));
            list.Add(new AIHarvestingProcessor(requirementValidator));
            list.Add(new TaskProcessor(requirementValidator, simulation.Settings.DeltaTime));
            list.Add(new BehaviourTreeProcessor(requirementValidator));
            list.Add(new AbilityOrdersProcessor());
            list.Add(new ActivationGroupProcessor());
            list.Add(new AbilitiesProcessor(simulation.Settings.DeltaTime, requirementValidator));
            list.Add(new ActionCollectionProcessor(simulation.Settings.DeltaTime, requirementValidator, simulation.SimRNG));
            // GetCustomLuaMetadata returns the simulation's own dictionary rather than a snapshot,
            // so the script processor holds a reference to that dictionary.
            list.Add(new SimScriptProcessor(simulation.AttributeDB, simulation.OrcaSettings.Level, simulation.SimRNG, simulation.GetCustomLuaMetadata()));
            list.Add(new FormationProcessor());
            list.Add(new MoveOrderPayloadProcessor());
            list.Add(new TargetingStateMachineProcessor(entityProximityService));
            list.Add(new TargetNominationProcessor());
            list.Add(new HarvestProcessor(simulation.Settings.DeltaTime, gridRect, requirementValidator));
            list.Add(new ConstructionQueueProcessor());
            list.Add(new ProductionProcessor(simulation.Settings.DeltaTime, requirementValidator));
            list.Add(new GoalsProcessor());
            list.Add(new UnderConstructionProcessor(simulation.OrcaSettings.DeltaTime));
            list.Add(new WeaponsProcessor(simulation.Settings.DeltaTime, simulation.SimRNG));
            list.Add(new ObjectivesProcessor());
            list.Add(new TeleportProcessor());
            list.Add(new MovementStateProcessor());
            list.Add(new PathfindingProcessor());
            list.Add(new SpreadingProcessor(gridRect, simulation.SimRNG));
            list.Add(new GroupBehaviorProcessor());
            list.Add(new AwarenessProcessor(gridRect));
            list.Add(new AvoidanceProcessor(simulation.OrcaSettings.DeltaTime));
            list.Add(new MoverProcessor(simulation.OrcaSettings.DeltaTime));
            list.Add(new AttachmentProcessor());
            list.Add(new ParabolicProcessor());
            list.Add(new DisplacementMovementProcessor(simulation.OrcaSettings.DeltaTime));
            list.Add(new RTSCollisionProcessor(gridRect, simulation.SimRNG));
            list.Add(new DisplacementCollisionProcessor());
            list.Add(new RTSCollisionResolutionProcessor());
            list.Add(new RTSMapCollisionProcessor(gridRect));
            list.Add(new ProjectilesProcessor(simulation.Settings.DeltaTime, gridRect, heightGridLayer));
            list.Add(new JumpProcessor(simulation.Settings.DeltaTime));
            list.Add(new EntityModeProcessor(simulation.Settings.DeltaTime));
            list.Add(new RTSHeightProcessor(gridRect, heightGridLayer, simulation.Settings.DeltaTime));
            list.Add(new SplineFollowingProcessor(simulation.Settings.DeltaTime, simulation.OrcaSettings.Level));
            // Takes ticks per second rather than a delta time, unlike most of the time-based
            // processors here.
            list.Add(new MovementDeltaProcessor(simulation.Settings.TicksPerSecond));
            list.Add(new RTSBehaviorProcessor());
            list.Add(new StatusEffectsProcessor(simulation.Settings.DeltaTime, requirementValidator));
            // Gets the level's power-up entity layer in addition to the shared delta time,
            // validator and random source.
            list.Add(new PowerUpProcessor(
                simulation.Settings.DeltaTime,
                simulation.OrcaSettings.Level.PowerUpEntitiesLayer,
                requirementValidator,
                simulation.SimRNG));
            list.Add(new TrickleProcessor(simulation.Settings.DeltaTime, requirementValidator));
            list.Add(new StoreProcessor());
            list.Add(new VitalsProcessor());
            list.Add(new TriggerVolumeProcessor(requirementValidator));
            list.Add(new CamouflageProcessor(requirementValidator));
            list.Add(new HitProcessor());
            list.Add(new AggroReactionProcessor(gridRect));
            list.Add(new AggroProcessor(simulation.Settings.DeltaTime));
            list.Add(new GameStatsProcessor());
            list.Add(new DespawnProcessor());
            list.Add(new InventoryTiersProcessor());
            list.Add(new HostProcessor());
            list.Add(new EntityRegistryProcessor(requirementValidator));
            list.Add(new PopulationProcessor());
            list.Add(new PowerGridProviderProcessor());
            list.Add(new PowerGridProcessor(gridRect));
            list.Add(new AnchorGridProcessor(gridRect, anchorGridLayer));
            list.Add(new AdjacencyProcessor(anchorGridLayer, heightGridLayer, gridRect, requirementValidator));
            list.Add(new TagsProcessor());
            list.Add(new NISProcessor(simulation.Settings.DeltaTime, simulation.OrcaSettings.Level));
            list.Add(new TimerProcessor(simulation.Settings.DeltaTime));
            list.Add(new HeatMapProcessor(simulation.Settings.DeltaTime));
            list.Add(new MatchProcessor(simulation.Settings.DeltaTime));
            // The team and commander processors both receive the level's game mode attributes
            // alongside the shared validator.
            list.Add(new TeamProcessor(requirementValidator, simulation.OrcaSettings.Level.GameModeAttributes));
            list.Add(new CommanderProcessor(requirementValidator, simulation.OrcaSettings.Level.GameModeAttributes));
            list.Add(new EntityLifetimeProcessor());
            list.Add(new NotificationProcessor(requirementValidator));
            // The save and load processor is added last, after every other processor.
            list.Add(new SaveLoadProcessor());
            return list;
        }
    }
}
