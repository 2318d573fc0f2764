/*
 * Runs the game-side simulation: it wires bound services into a requirement validator, builds the
 * processors and initializers, and starts the Sim entity system. The services bound through the
 * IUse methods must be in place before SetUp, because SetUp reads those fields directly. PostSetUp
 * then creates one commander per filled player slot, spawns each commander's starting forces at
 * its start location, and creates the level's placed entities. It does this in that order because
 * placed entities look up their owner by slot. Game start is announced only after all of that.
 * TearDown drops the validator and buff scratchpad created in SetUp.
 */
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
using Carbon.Core.Unity;
using Carbon.Simulation;
using Carbon.Simulation.Data;

namespace Game.Gameplay
{
    public sealed partial class OrcaSimulation : SimulationBase, IUse<PlayerSlotManager>, IUse<IFrameController>, IUse<SightChecker>, IUse<RTSGameMap>, IUse<GameAttributes>, IUse<ReporterService>, IUse<TeamMap>, IUse<LevelAttributes>
    {
        /// <summary>
        /// The constructor only accepts OrcaSessionSettings and passes it to the base, so this cast
        /// reads back that same object.
        /// </summary>
        public OrcaSessionSettings OrcaSettings
        {
            get
            {
                return (OrcaSessionSettings)base.Settings;
            }
        }

        /// <summary>
        /// The metadata dictionary is created here rather than in SetUp, so AddCustomLuaMetadata
        /// can be called before SetUp runs.
        /// </summary>
        public OrcaSimulation(OrcaSessionSettings settings, ServiceContext parentContext)
            : base(settings)
        {
            mParentContext = parentContext;
            mCustomLuaMetadata = new Dictionary<string, string>();
        }

        /// <summary>
        /// base.SetUp runs first, and the fields filled by the IUse Bind methods (map, sight
        /// checker, reporter, attributes, team map, level) must already be bound, because they feed
        /// straight into the validator.
        /// </summary>
        public override void SetUp()
        {
            base.SetUp();

            // One-slot array reused by ApplyCommanderPopulationBuff for each commander, so no
            // array is built per call.
            mBuffScratchpad = new BuffAttributes[1];
            DolphinAIAttributes simDolphinAttributes = mParentContext.GetService<AIAttributesService>(true).AIAttributes;
            EntityProximityService entityProximityService = new EntityProximityService(mProfiler);
            // The ground pathfinding layer is the one given to the requirement validator.
            PathfindingGridLayer defaultGridLayer = PathfindingSimHelper.GetPathfindingGridLayer(mRTSGameMap, PathfindingType.Ground);
            // The validator is built before the processors and initializers because both receive
            // this instance. It also gets this simulation itself among its inputs.
            mRequirementValidator = new SimRequirementValidator(mSightChecker, defaultGridLayer, mRTSGameMap, entityProximityService, this, mReporterService, mProfiler, simDolphinAttributes, mGameAttributes, mTeamMap, mLevelAttributes);

            // A child context of the parent context, holding the services local to the processors.
            var simLocalServiceContext = new ServiceContext("orcasimulationprocessors", mParentContext);
            // Registered under RequirementValidator<Sim> rather than its concrete type, so lookups
            // for that base type find this instance.
            simLocalServiceContext.AddService<RequirementValidator<Sim>>(mRequirementValidator);
            simLocalServiceContext.AddService<GameStatsUpdaterServiceBase>(new SimGameStatsUpdaterService());
            Collection<Processor<Sim, SimCreationPayload>> entityProcessors = OrcaProcessors.MakeProcessors(this, mRequirementValidator, entityProximityService, mRTSGameMap);
            // The initializer registry maps a type to its list of Sim entity initializers and
            // receives the same validator, map and local service context.
            Dictionary<Type, List<EntityInitializer<Sim>>> initializers = OrcaInitializers.ConstructInitializerRegistry(this, mProfiler, mFrameController, mRequirementValidator, mRTSGameMap, simLocalServiceContext, OrcaSettings, mGameAttributes);

            // Processors and initializers only take effect once handed to the entity system here,
            // so this must come after both are built.
            InitializeEntitySystem(simLocalServiceContext, initializers, entityProcessors);
        }

        /// <summary>
        /// Commanders must exist before level entities, because InitializeLevelEntities resolves
        /// owners through the slot manager entries set in InitializeCommanders.
        /// </summary>
        public override void PostSetUp()
        {
            base.PostSetUp();

            InitializeCommanders(Settings.PlayerLoadouts, OrcaSettings, mRTSGameMap, mRequirementValidator);
            InitializeLevelEntities(OrcaSettings.Level, mRTSGameMap, mRequirementValidator);

            // Posted only after every commander, starting force and level entity has been created.
            EventSystem.Post(GameStartEvent.GetEvent());
        }

        /// <summary>
        /// Only the validator and scratchpad built in SetUp are cleared here. Bound services are
        /// cleared through the Unbind methods.
        /// </summary>
        public override void TearDown()
        {
            base.TearDown();
            mRequirementValidator = null;
            mBuffScratchpad = null;
        }

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so a duplicate key stops the
        /// loop partway, with earlier pairs from the same call already added.
        /// </summary>
        public void AddCustomLuaMetadata(IReadOnlyDictionary<string, string> data)
        {
            foreach (var kvp in data)
                mCustomLuaMetadata.Add(kvp.Key, kvp.Value);
        }

        /// <summary>
        /// Returns the live dictionary, so later additions are visible to anyone holding this
        /// reference.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetCustomLuaMetadata()
        {
            return mCustomLuaMetadata;
        }

        /// <summary>
        /// Each filled player slot gets a commander, registered under its slot index so that level
        /// objects find their owner, with the population-cap buff and the level's start location
        /// for its slot; the starting forces are placed once every commander exists.
        /// </summary>
        void InitializeCommanders(PlayerLoadoutSlot[] playerLoadouts, OrcaSessionSettings orcaSettings, RTSGameMap rtsGameMap, SimRequirementValidator requirementValidator)
        {
            LevelAttributes levelAttributes = orcaSettings.Level;
            // Sized to every slot, filled or not, so array position equals slot index for
            // InitializeSpawnPoints.
            var initializedCommanders = new CommanderInitializationInfo[playerLoadouts.Length];

            for (int slotIndex = 0; slotIndex < playerLoadouts.Length; ++slotIndex)
            {
                PlayerLoadoutSlot loadoutSlot = playerLoadouts[slotIndex];
                var commanderInitInfo = new CommanderInitializationInfo
                {
                    SlotFilled = loadoutSlot.Filled,
                    SlotAttributes = loadoutSlot.SlotAttributes,
                    SlotIndex = slotIndex,
                };
                initializedCommanders[slotIndex] = commanderInitInfo;

                // An unfilled slot keeps its entry with SlotFilled false and no commander entity,
                // and InitializeSpawnPoints skips it.
                if (!commanderInitInfo.SlotFilled)
                    continue;

                commanderInitInfo.CommanderEntity = MakeAndInitializeEntity(new EntityMakerPayload<SimCreationPayload>
                {
                    Label = loadoutSlot.CommanderBlueprint.Name,
                    Blueprint = loadoutSlot.CommanderBlueprint,
                    LifetimeStage = EntityLifetimeStage.Normal,
                    CreationPayload = new SimCreationPayload(),
                });
                // Registering the commander under its slot index is what lets placed level
                // entities with that PlayerSlot find their owner later.
                mSlotManager.SetControlEntityForPlayerSlot(slotIndex, commanderInitInfo.CommanderEntity);
                ApplyCommanderPopulationBuff(commanderInitInfo.CommanderEntity, orcaSettings.PopulationCapBuffID);

                // Slots past the end of the start-location array get none. For example, with four
                // slots and two start locations, slots 2 and 3 keep StartLocation null.
                if (slotIndex < levelAttributes.StartLocations.Length)
                    commanderInitInfo.StartLocation = levelAttributes.StartLocations[slotIndex];
            }

            // Called after the loop, so every filled slot already has its commander when starting
            // forces are spawned.
            InitializeSpawnPoints(initializedCommanders, levelAttributes, rtsGameMap, requirementValidator);
        }

        /// <summary>
        /// Spawns starting entities only for filled slots whose attributes consume a start location
        /// and that actually have one. A viewport focus event is then posted for each slot that
        /// passes those checks.
        /// </summary>
        void InitializeSpawnPoints(CommanderInitializationInfo[] initializedCommanders, LevelAttributes levelAttributes, RTSGameMap rtsGameMap, SimRequirementValidator requirementValidator)
        {
            GridRect gridRect = rtsGameMap.GridRect;
            var heightGridLayer = rtsGameMap.GetLayer<HeightGridLayer>();

            foreach (CommanderInitializationInfo commanderInitInfo in initializedCommanders)
            {
                if (!commanderInitInfo.SlotFilled)
                    continue;

                if (!commanderInitInfo.SlotAttributes.ConsumesStartLocation)
                    continue;

                // Slot indices at or beyond the start-location count are skipped. The start
                // location itself comes from the commander info, not from this array.
                if (levelAttributes.StartLocations.Length <= commanderInitInfo.SlotIndex)
                    continue;

                LevelAttributes.LoadoutLocation startLocation = commanderInitInfo.StartLocation;
                if (startLocation == null)
                    continue;

                // The loadout is cast directly to PlayerSpawnLoadout, so a location holding any
                // other loadout type throws here.
                PlayerSpawnLoadout loadout = (PlayerSpawnLoadout)startLocation.Loadout;
                // Start location cells are scaled by cell size without taking the cell centre. For
                // example, cell (10, 4) with cell size 2 gives (20, 8), whereas CreateEntity uses
                // the cell's centre position.
                Vector2 startLocationPosition = new Vector2(gridRect.CellSize* startLocation.MapLocation.X, gridRect.CellSize* startLocation.MapLocation.Y);
                Orientation2 baseOrientation = UnityOrientationHelper.GridCellNeighbourToOrientation2(startLocation.Orientation);

                for (int entityIndex = 0; entityIndex < loadout.StartingEntities.Length; ++entityIndex)
                {
                    PlayerSpawnLoadout.PlaceableEntityLocation entityDescriptor = loadout.StartingEntities[entityIndex];
                    RequirementBase spawnRequirement = (RequirementBase)entityDescriptor.SpawnRequirement;
                    // An entity without a spawn requirement always spawns. Otherwise the
                    // requirement is checked with the commander as both entities of the context.
                    if (spawnRequirement == null || RequirementHelper<Sim>.CheckRequirements(requirementValidator, new RequirementContext<Sim>(commanderInitInfo.CommanderEntity, commanderInitInfo.CommanderEntity), spawnRequirement, true, true))
                    {
                        // The offset is added in world units to the scaled start position, and
                        // height is applied afterwards from the height layer.
                        Vector2 entityPos = startLocationPosition + entityDescriptor.OffsetFromSpawn;
                        Entity<Sim> entity = MakeAndInitializeEntity(new EntityMakerPayload<SimCreationPayload>
                        {
                            Label = entityDescriptor.EntityBlueprint.Name,
                            Blueprint = entityDescriptor.EntityBlueprint,
                            LifetimeStage = EntityLifetimeStage.Normal, // Normal instead of Load so building montages play correctly
                            CreationPayload = new SimCreationPayload
                            {
                                CommanderEntity = commanderInitInfo.CommanderEntity,
                                ParentEntity = commanderInitInfo.CommanderEntity,
                                HasPosition = true,
                                Position = heightGridLayer.GetPositionWithHeight(gridRect, entityPos),
                                HasOrientation = true,
                                Orientation = baseOrientation,
                            },
                        });

                        ConstructionAttributes constructionAttribs = entityDescriptor.EntityBlueprint.GetElement<ConstructionAttributes>();
                        // This is basically a check to see if this entity is a structure.
                        if (constructionAttribs != null && !constructionAttribs.TagRequiredToBuildOn.IsEmpty())
                        {
                            EventSystem.Post(ConnectSpawnedEntityToAnchorEvent.GetEvent(entity));
                        }
                    }
                }

                // Posted once per processed slot, even when every starting entity failed its spawn
                // requirement.
                EventSystem.Post(FocusViewportEvent<Sim>.GetEvent(commanderInitInfo.CommanderEntity, startLocationPosition));
            }
        }

        /// <summary>
        /// Returns early when the level has no placed-entity layer, or when its reference is not a
        /// PlaceableEntityLayer.
        /// </summary>
        void InitializeLevelEntities(LevelAttributes level, RTSGameMap rtsGameMap, SimRequirementValidator requirementValidator)
        {
            if (level.PlacedEntitiesLayer.IsEmpty())
                return;

            LevelAttributes.PlaceableEntityLayer entityLayer = level.PlacedEntitiesLayer.ReferenceObject as LevelAttributes.PlaceableEntityLayer;
            if (entityLayer == null)
                return;

            GridRect gridRect = rtsGameMap.GridRect;
            HeightGridLayer heightGridLayer = rtsGameMap.GetLayer<HeightGridLayer>();

            int entityCount = entityLayer.PlacedEntities.Length;
            for (int entityIndex = 0; entityIndex < entityCount; ++entityIndex)
            {
                LevelAttributes.PlaceableEntityDescriptor placeableEntity = entityLayer.PlacedEntities[entityIndex];

                // PlayerSlot -1 marks an unowned entity. Any other value is looked up through the
                // slot manager entries set by InitializeCommanders.
                Entity<Sim> commanderEntity = placeableEntity.PlayerSlot == -1 ? Entity<Sim>.None : mSlotManager.GetControlEntityByPlayerSlot(placeableEntity.PlayerSlot);
                EntityBlueprint blueprint = placeableEntity.EntityBlueprint;

                // Don't create a sighting entity that does not have an owner
                if(commanderEntity == Entity<Sim>.None && blueprint.GetElement<SightAttributes>() != null)
                  continue;

                // The sight check above runs before the spawn requirement check, so an unowned
                // sighting entity is never tested.
                if (!CanEntitySpawn(placeableEntity, commanderEntity, requirementValidator))
                    continue;

                // The created entity is not used here. Its script registration happens inside
                // CreateEntity.
                CreateEntity(placeableEntity, commanderEntity, gridRect, heightGridLayer);
            }
        }

        /// <summary>
        /// An empty requirement lets the entity spawn. Otherwise the requirement is checked with
        /// the commander, possibly Entity&lt;Sim&gt;.None, as both context entities.
        /// </summary>
        bool CanEntitySpawn(LevelAttributes.PlaceableEntityDescriptor placeableEntity, Entity<Sim> commanderEntity, SimRequirementValidator requirementValidator)
        {
            if (!placeableEntity.SpawnRequirement.IsEmpty())
            {
                var requirementContext = new RequirementContext<Sim>(commanderEntity, commanderEntity);
                return RequirementHelper<Sim>.CheckRequirements(requirementValidator, requirementContext, (RequirementBase)placeableEntity.SpawnRequirement, true, true);
            }

            return true;
        }

        Entity<Sim> CreateEntity(LevelAttributes.PlaceableEntityDescriptor placeableEntity, Entity<Sim> commanderEntity, GridRect gridRect, HeightGridLayer heightGridLayer)
        {
            EntityBlueprint blueprint = placeableEntity.EntityBlueprint;
            // Placed entities sit at the centre of their cell, raised to the height layer's value
            // there.
            GridCellID gridCellId = gridRect.GetCellID(placeableEntity.CellX, placeableEntity.CellY);
            Vector2 pos = gridRect.GetCellCenterPosition(gridCellId);
            Vector3 position = heightGridLayer.GetPositionWithHeight(gridRect, pos);
            Orientation2 spawnOrientation = UnityOrientationHelper.GridCellNeighbourToOrientation2(placeableEntity.Orientation);
            Entity<Sim> entity = MakeAndInitializeEntity(new EntityMakerPayload<SimCreationPayload>
            {
                Label = blueprint.Name,
                Blueprint = blueprint,
                LifetimeStage = EntityLifetimeStage.Normal, // Normal instead of Load so building montages play correctly
                CreationPayload = new SimCreationPayload
                {
                    CommanderEntity = commanderEntity,
                    ParentEntity = commanderEntity,
                    HasPosition = true,
                    Position = position,
                    HasOrientation = true,
                    Orientation = spawnOrientation,
                },
            });

            // Entities without a script variable name are neither registered for scripts nor added
            // to the NIS map.
            if (!string.IsNullOrEmpty(placeableEntity.ScriptVariableName))
            {
                EventSystem.Post(RegisterScriptEntityEvent.GetEvent(placeableEntity.ScriptVariableName, entity));
                // Also register them with NIS map so all level objects can be targeted directly in NIS (highlighting, focus, etc.)
                EventSystem.Post(RegisterNamedEntityToNISEvent.GetEvent(placeableEntity.ScriptVariableName, entity));
            }

            return entity;
        }

        /// <summary>
        /// Does nothing when the buff ID is Suid.Empty or not found in the attribute database, so
        /// the commander then has no population-cap buff.
        /// </summary>
        void ApplyCommanderPopulationBuff(Entity<Sim> commanderEntity, Suid populationCapBuffID)
        {
            if (populationCapBuffID == Suid.Empty)
                return;

            BuffAttributes buffAttribs = AttributeDB.GetObject<BuffAttributes>(populationCapBuffID);
            if (buffAttribs == null)
                return;

            // The buff is pushed through the shared scratchpad, and the slot is cleared afterwards
            // so the array stops referencing these attributes between calls.
            mBuffScratchpad[0] = buffAttribs;
            ModifyBuffAction.Execute(commanderEntity, mBuffScratchpad, ModificationOperation.Push, this);
            mBuffScratchpad[0] = null;
        }

        #region IUse

        /// <summary>
        /// Each Bind stores the service in its field and each Unbind sets the field to null, so
        /// SetUp and PostSetUp need every binding to be in place.
        /// </summary>
        void IUse<PlayerSlotManager>.Bind(PlayerSlotManager service)
        {
            mSlotManager = service;
        }

        void IUse<PlayerSlotManager>.Unbind(PlayerSlotManager service)
        {
            mSlotManager = null;
        }

        void IUse<IFrameController>.Bind(IFrameController service)
        {
            mFrameController = service;
        }

        void IUse<IFrameController>.Unbind(IFrameController service)
        {
            mFrameController = null;
        }

        void IUse<SightChecker>.Bind(SightChecker service)
        {
            mSightChecker = service;
        }

        void IUse<SightChecker>.Unbind(SightChecker service)
        {
            mSightChecker = null;
        }

        void IUse<RTSGameMap>.Bind(RTSGameMap service)
        {
            mRTSGameMap = service;
        }

        void IUse<RTSGameMap>.Unbind(RTSGameMap service)
        {
            mRTSGameMap = null;
        }

        void IUse<ReporterService>.Bind(ReporterService service)
        {
            mReporterService = service;
        }

        void IUse<ReporterService>.Unbind(ReporterService service)
        {
            mReporterService = null;
        }

        void IUse<GameAttributes>.Bind(GameAttributes service)
        {
            mGameAttributes = service;
        }

        void IUse<GameAttributes>.Unbind(GameAttributes service)
        {
            mGameAttributes = null;
        }

        void IUse<TeamMap>.Bind(TeamMap service)
        {
            mTeamMap = service;
        }

        void IUse<TeamMap>.Unbind(TeamMap service)
        {
            mTeamMap = null;
        }

        /// <summary>
        /// Unlike the other bindings, these are public methods rather than explicit interface
        /// implementations, so they are also callable directly on the simulation.
        /// </summary>
        public void Bind(LevelAttributes service)
        {
            mLevelAttributes = service;
        }

        public void Unbind(LevelAttributes service)
        {
            mLevelAttributes = null;
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Set in the constructor and used in SetUp both to fetch the AI attributes and as parent
        /// of the processor service context.
        /// </summary>
        private ServiceContext mParentContext;
        /// <summary>
        /// Built in SetUp, used by PostSetUp's spawning, and cleared in TearDown.
        /// </summary>
        private SimRequirementValidator mRequirementValidator;
        private GameAttributes mGameAttributes;
        private Dictionary<string, string> mCustomLuaMetadata;
        private BuffAttributes[] mBuffScratchpad;

        /// <summary>
        /// Fields filled through the IUse Bind methods and cleared by the matching Unbind.
        /// </summary>
        PlayerSlotManager mSlotManager;
        IFrameController mFrameController;
        SightChecker mSightChecker;
        RTSGameMap mRTSGameMap;
        ReporterService mReporterService;
        TeamMap mTeamMap;
        LevelAttributes mLevelAttributes;

        #endregion Member Variables
    }

    /// <summary>
    /// What InitializeCommanders learns of one player slot, for InitializeSpawnPoints.
    /// </summary>
    class CommanderInitializationInfo
    {
        /// <summary>
        /// Set for every slot. When false, CommanderEntity and StartLocation keep their defaults.
        /// </summary>
        public bool SlotFilled;
        public PlayerSlotAttributes SlotAttributes;
        public int SlotIndex;
        /// <summary>
        /// Stays null when the slot index is at or past the level's start-location count.
        /// </summary>
        public LevelAttributes.LoadoutLocation StartLocation;
        public Entity<Sim> CommanderEntity;
    }
}
