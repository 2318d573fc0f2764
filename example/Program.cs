// Does the engine's part to start a match: builds a small level, creates the simulation, binds its
// services, sets it up, prints what the game handed the engine, and tears it down.
using System;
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
using Game.Gameplay;

// A 16 by 16 grid of cells 2 units across; a cell's height is half its row.
var gridRect = new GridRect(16, 2);
// The array needs one height per cell, 256 in all, because HeightGridLayer indexes it by the id
// GridRect gives (y * 16 + x). The row is taken by integer division. For example, cell 35 is in
// row 35 / 16 = 2, so its height is 1.0.
var heights = Enumerable.Range(0, 16 * 16).Select(cellId => (Real)(cellId / 16 * 0.5)).ToArray();
// The map finds a layer by its type and takes the first match, so each layer type is passed once.
var rtsGameMap = new RTSGameMap(gridRect, new HeightGridLayer(heights), new AnchorGridLayer<Sim>(), new PathfindingGridLayer());

// Both start locations share this one loadout. The Headquarters has no offset, so it sits on the
// spawn point and needs ground tagged with id 11. The Scout sits 3 units east and 1.5 south of the
// spawn point.
var loadout = new PlayerSpawnLoadout
{
    StartingEntities = new[]
    {
        new PlayerSpawnLoadout.PlaceableEntityLocation { EntityBlueprint = new EntityBlueprint("Headquarters", new ConstructionAttributes { TagRequiredToBuildOn = new Suid(11) }) },
        new PlayerSpawnLoadout.PlaceableEntityLocation { EntityBlueprint = new EntityBlueprint("Scout"), OffsetFromSpawn = new Vector2(3, -1.5) },
    },
};
// The two spawns are at cells (2, 3) and (12, 11). UnityOrientationHelper turns NorthEast into 45
// degrees and SouthWest into 225. The Lookout gives no orientation, so it takes East, the enum's
// first value.
var level = new LevelAttributes
{
    StartLocations = new[]
    {
        new LevelAttributes.LoadoutLocation { Loadout = loadout, MapLocation = (2, 3), Orientation = GridCellNeighbour.NorthEast },
        new LevelAttributes.LoadoutLocation { Loadout = loadout, MapLocation = (12, 11), Orientation = GridCellNeighbour.SouthWest },
    },
    PlacedEntitiesLayer = new LevelAttributes.PlaceableEntityLayer
    {
        PlacedEntities = new[]
        {
            new LevelAttributes.PlaceableEntityDescriptor { PlayerSlot = 1, EntityBlueprint = new EntityBlueprint("Radar", new SightAttributes()), CellX = 10, CellY = 12, Orientation = GridCellNeighbour.West },
            new LevelAttributes.PlaceableEntityDescriptor { PlayerSlot = -1, EntityBlueprint = new EntityBlueprint("Lookout", new SightAttributes()), CellX = 7, CellY = 7 },
            new LevelAttributes.PlaceableEntityDescriptor { PlayerSlot = -1, EntityBlueprint = new EntityBlueprint("Oil Well"), CellX = 8, CellY = 5, ScriptVariableName = "oil_well" },
        },
    },
};

// One attributes object serves both filled slots, matching the two start locations.
var slotAttributes = new PlayerSlotAttributes { ConsumesStartLocation = true };
PlayerLoadoutSlot[] playerLoadouts =
{
    new PlayerLoadoutSlot { Filled = true, SlotAttributes = slotAttributes, CommanderBlueprint = new EntityBlueprint("Commander Red") },
    new PlayerLoadoutSlot { Filled = true, SlotAttributes = slotAttributes, CommanderBlueprint = new EntityBlueprint("Commander Blue") },
};
// The settings and the AttributeDB entry below must use this same id, so that a lookup by
// PopulationCapBuffID finds the buff.
var populationCapBuffID = new Suid(100);
// The context has no parent of its own. AddService keys each service by its type argument, so
// adding a second service of the same type throws.
var parentContext = new ServiceContext("engine", null);
parentContext.AddService(new AIAttributesService(new DolphinAIAttributes()));

// At 50 ms per tick the simulation runs 20 ticks per second. The null is the wall clock. Random
// start locations are off, and fuel and materials start at 1000 and 800.
var settings = new OrcaSessionSettings(50, 100, 4096, 64, playerLoadouts, null, level, 8, 2026, true, false, populationCapBuffID, 1000, 800);
var simulation = new OrcaSimulation(settings, parentContext);
simulation.AttributeDB.Add(populationCapBuffID, new BuffAttributes());
((IUse<PlayerSlotManager>)simulation).Bind(new PlayerSlotManager());
((IUse<SightChecker>)simulation).Bind(new SightChecker());
((IUse<RTSGameMap>)simulation).Bind(rtsGameMap);
((IUse<GameAttributes>)simulation).Bind(new GameAttributes());
((IUse<ReporterService>)simulation).Bind(new ReporterService());
((IUse<TeamMap>)simulation).Bind(new TeamMap());
// The casts above choose which IUse<T>.Bind runs for each service. The level is bound through a
// Bind called on the simulation directly.
simulation.Bind(level);

// Every service and the level are bound before SetUp, and PostSetUp follows it.
simulation.SetUp();
simulation.PostSetUp();

Console.WriteLine($"processors: {simulation.EntityProcessors.Count}, initializer types: {simulation.EntityInitializers.Count}");
foreach ((Entity<Sim> entity, EntityMakerPayload<SimCreationPayload> payload) in simulation.MadeEntities)
{
    SimCreationPayload creation = payload.CreationPayload;
    string placement = creation.HasPosition ? $" at {creation.Position}, facing {creation.Orientation.Degrees} degrees" : "";
    // An Entity prints as "#" and its id, or as "None" for id 0. An entity made with no owner
    // therefore shows owner None.
    Console.WriteLine($"entity {entity} {payload.Label}, owner {creation.CommanderEntity}{placement}");
}
foreach ((Entity<Sim> entity, BuffAttributes buff) in simulation.PushedBuffs)
{
    Console.WriteLine($"buff {buff.GetType().Name} pushed on {entity}");
}
// Posted holds the events in the order they were posted. Records print their members, for example
// "GameStartEvent { }".
foreach (object simulationEvent in simulation.EventSystem.Posted)
{
    Console.WriteLine($"event {simulationEvent}");
}

simulation.TearDown();
