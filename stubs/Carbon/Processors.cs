// A plain stand-in for the Carbon engine's processors, which can't be had: see README.md. Each
// takes what it is handed and does no work; the stand-in runs no tick.
using System;
using System.Collections.Generic;

using Carbon.Attributes;
using Carbon.Core.Grid;
using Carbon.Core.Numerics.Q64;
using Carbon.Simulation.Data;

namespace Carbon.Simulation
{
    public abstract class Processor<TSim, TPayload>;

    public sealed class SuspendedProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class BuffableProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class GridOffsetProcessor(GridRect gridRect, HeightGridLayer heightGridLayer) : Processor<Sim, SimCreationPayload>;

    public sealed class GridConnectivityModifierProcessor(GridRect gridRect) : Processor<Sim, SimCreationPayload>;

    public sealed class TechTreeProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class TierTechProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class TargetPartitionProcessor(EntityProximityService entityProximityService, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class SightProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class CommanderRelationProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class CapturableProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class EntityActivationProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class FogOfWarProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class SnapshotCollectionProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class ResourceReporterProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class EntityTrackerReporterProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class InfluenceMapProcessor(SimRequirementValidator requirementValidator, Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class AITacticalProcessor(Random simRNG, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class AIGroupProcessor(SimRequirementValidator requirementValidator, Real deltaTime, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class RepulsorProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class AIInfrastructureProcessor(SimRequirementValidator requirementValidator, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class AIHarvestingProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class TaskProcessor(SimRequirementValidator requirementValidator, Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class BehaviourTreeProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class AbilityOrdersProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class ActivationGroupProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class AbilitiesProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class ActionCollectionProcessor(Real deltaTime, SimRequirementValidator requirementValidator, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class SimScriptProcessor(AttributeDB attributeDB, LevelAttributes level, Random simRNG, IReadOnlyDictionary<string, string> customLuaMetadata) : Processor<Sim, SimCreationPayload>;

    public sealed class FormationProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class MoveOrderPayloadProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class TargetingStateMachineProcessor(EntityProximityService entityProximityService) : Processor<Sim, SimCreationPayload>;

    public sealed class TargetNominationProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class HarvestProcessor(Real deltaTime, GridRect gridRect, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class ConstructionQueueProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class ProductionProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class GoalsProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class UnderConstructionProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class WeaponsProcessor(Real deltaTime, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class ObjectivesProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class TeleportProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class MovementStateProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class PathfindingProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class SpreadingProcessor(GridRect gridRect, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class GroupBehaviorProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class AwarenessProcessor(GridRect gridRect) : Processor<Sim, SimCreationPayload>;

    public sealed class AvoidanceProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class MoverProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class AttachmentProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class ParabolicProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class DisplacementMovementProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class RTSCollisionProcessor(GridRect gridRect, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class DisplacementCollisionProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class RTSCollisionResolutionProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class RTSMapCollisionProcessor(GridRect gridRect) : Processor<Sim, SimCreationPayload>;

    public sealed class ProjectilesProcessor(Real deltaTime, GridRect gridRect, HeightGridLayer heightGridLayer) : Processor<Sim, SimCreationPayload>;

    public sealed class JumpProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class EntityModeProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class RTSHeightProcessor(GridRect gridRect, HeightGridLayer heightGridLayer, Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class SplineFollowingProcessor(Real deltaTime, LevelAttributes level) : Processor<Sim, SimCreationPayload>;

    public sealed class MovementDeltaProcessor(int ticksPerSecond) : Processor<Sim, SimCreationPayload>;

    public sealed class RTSBehaviorProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class StatusEffectsProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class PowerUpProcessor(Real deltaTime, AttributeReference<LevelAttributes.PlaceableEntityLayer> powerUpEntitiesLayer, SimRequirementValidator requirementValidator, Random simRNG) : Processor<Sim, SimCreationPayload>;

    public sealed class TrickleProcessor(Real deltaTime, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class StoreProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class VitalsProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class TriggerVolumeProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class CamouflageProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class HitProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class AggroReactionProcessor(GridRect gridRect) : Processor<Sim, SimCreationPayload>;

    public sealed class AggroProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class GameStatsProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class DespawnProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class InventoryTiersProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class HostProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class EntityRegistryProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class PopulationProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class PowerGridProviderProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class PowerGridProcessor(GridRect gridRect) : Processor<Sim, SimCreationPayload>;

    public sealed class AnchorGridProcessor(GridRect gridRect, AnchorGridLayer<Sim> anchorGridLayer) : Processor<Sim, SimCreationPayload>;

    public sealed class AdjacencyProcessor(AnchorGridLayer<Sim> anchorGridLayer, HeightGridLayer heightGridLayer, GridRect gridRect, SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;

    public sealed class TagsProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class NISProcessor(Real deltaTime, LevelAttributes level) : Processor<Sim, SimCreationPayload>;

    public sealed class TimerProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class HeatMapProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class MatchProcessor(Real deltaTime) : Processor<Sim, SimCreationPayload>;

    public sealed class TeamProcessor(SimRequirementValidator requirementValidator, GameModeAttributes gameModeAttributes) : Processor<Sim, SimCreationPayload>;

    public sealed class CommanderProcessor(SimRequirementValidator requirementValidator, GameModeAttributes gameModeAttributes) : Processor<Sim, SimCreationPayload>;

    public sealed class EntityLifetimeProcessor : Processor<Sim, SimCreationPayload>;

    public sealed class NotificationProcessor(SimRequirementValidator requirementValidator) : Processor<Sim, SimCreationPayload>;
}

namespace Carbon.Simulation.SaveLoad
{
    public sealed class SaveLoadProcessor : Processor<Sim, SimCreationPayload>;
}
