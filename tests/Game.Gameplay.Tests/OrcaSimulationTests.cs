using System;
using System.Collections.Generic;
using System.Linq;

using Carbon.Core;
using Carbon.Core.Entities;
using Carbon.Core.Events;
using Carbon.Core.Numerics.Q64;
using Carbon.Simulation;
using Carbon.Simulation.Data;
using Carbon.Simulation.SaveLoad;
using Xunit;

namespace Game.Gameplay.Tests
{
    public class OrcaSimulationTests
    {
        [Fact]
        public void SetUp_HandsTheEntitySystemTheProcessorsInRunOrder_NewOnEachCall()
        {
            OrcaSimulation simulation = TestHost.Create(TestHost.PopulationCapBuffID);
            simulation.SetUp();
            var processors = simulation.EntityProcessors.Select(processor => processor.GetType()).ToList();
            // Builds a second list straight from MakeProcessors, with a fresh map, to compare
            // against what SetUp handed over.
            var again = OrcaProcessors.MakeProcessors(simulation, null, null, TestHost.MakeMap());

            Assert.Equal(91, processors.Count);
            Assert.Equal(typeof(SuspendedProcessor), processors[0]);
            // AdjacencyProcessor must sit directly after AnchorGridProcessor, one index later.
            Assert.Equal(processors.IndexOf(typeof(AnchorGridProcessor)) + 1, processors.IndexOf(typeof(AdjacencyProcessor)));
            Assert.Equal(typeof(SaveLoadProcessor), processors[90]);
            Assert.Equal(processors, again.Select(processor => processor.GetType()));
            // The types match in the same order, yet no instance is shared, so each call makes its
            // own processors.
            Assert.Empty(again.Intersect(simulation.EntityProcessors));
        }

        [Fact]
        public void SetUp_HandsTheEntitySystemTheInitializerRegistry()
        {
            OrcaSimulation simulation = TestHost.Create(TestHost.PopulationCapBuffID);
            simulation.SetUp();

            // 46 counts the attribute types keyed in the registry, not the initializers; one key
            // can list several, as CommanderAttributes does, in this order.
            Assert.Equal(46, simulation.EntityInitializers.Count);
            Assert.Collection(simulation.EntityInitializers[typeof(CommanderAttributes)],
                initializer => Assert.IsType<CommanderInitializer<Sim>>(initializer),
                initializer => Assert.IsType<CommanderRelationInitializer<Sim>>(initializer));
        }

        [Fact]
        public void SetUp_GivesALocalContextThatFallsBackToTheParent_AndNeedsTheAIAttributes()
        {
            OrcaSimulation simulation = TestHost.Create(TestHost.PopulationCapBuffID);
            simulation.SetUp();

            Assert.IsType<SimRequirementValidator>(simulation.EntityServiceContext.GetService<RequirementValidator<Sim>>(true));
            // AIAttributesService is added only to TestHost's parent context, so finding it here
            // shows the lookup falling back to the parent; without it, SetUp throws.
            Assert.NotNull(simulation.EntityServiceContext.GetService<AIAttributesService>(true));
            Assert.Throws<InvalidOperationException>(() => TestHost.Create(TestHost.PopulationCapBuffID, withAIAttributes: false).SetUp());
        }

        [Fact]
        public void PostSetUp_MakesACommanderForEachFilledSlot_WithThePopulationCapBuff()
        {
            OrcaSimulation simulation = TestHost.Start(TestHost.PopulationCapBuffID);
            // Slot 2 is unfilled, so only commanders 0, 1 and 3 exist; commanders have no owning
            // commander, hence Entity<Sim>.None.
            var commanders = new[] { "Commander 0", "Commander 1", "Commander 3" }.Select(label => Made(simulation, label, Entity<Sim>.None)).ToList();

            Assert.DoesNotContain(simulation.MadeEntities, made => made.Payload.Label == "Commander 2");
            Assert.All(commanders, commander => Assert.Equal(EntityLifetimeStage.Normal, commander.Payload.LifetimeStage));
            // Exactly one buff per commander, in the order they were made, each the buff TestHost
            // stored under id 42.
            Assert.Equal(commanders.Select(commander => (commander.Entity, TestHost.PopulationCapBuff)), simulation.PushedBuffs);
        }

        [Theory]
        [InlineData(0UL)]
        [InlineData(99UL)]
        public void PostSetUp_PushesNoBuff_ForAnEmptyOrUnknownBuffId(ulong populationCapBuffID)
        {
            // Neither id is the 42 the buff is stored under, so commanders are made but no buff is
            // recorded.
            Assert.Empty(TestHost.Start(new Suid(populationCapBuffID)).PushedBuffs);
        }

        [Fact]
        public void PostSetUp_PlacesEachCommandersStartingForcesAtItsStartLocation()
        {
            OrcaSimulation simulation = TestHost.Start(TestHost.PopulationCapBuffID);
            Entity<Sim> first = Made(simulation, "Commander 0", Entity<Sim>.None).Entity;
            Entity<Sim> second = Made(simulation, "Commander 1", Entity<Sim>.None).Entity;
            SimCreationPayload firstDepot = Made(simulation, "Depot", first).Payload.CreationPayload;
            SimCreationPayload secondRifleman = Made(simulation, "Rifleman", second).Payload.CreationPayload;

            // Cell (1, 1) is (2, 2) in the world, at height 4.5; cell (5, 6) is (10, 12), at height 26.5.
            Assert.Equal(new Vector3(2, 4.5, 2), firstDepot.Position);
            // North gives 90 degrees and West 180; the Depot's commander is also its parent.
            Assert.Equal(new Orientation2(90), firstDepot.Orientation);
            Assert.Equal(first, firstDepot.ParentEntity);
            // The Rifleman's offset (1, 0.5) moves the spawn point (10, 12) to (11, 12.5), still
            // in cell (5, 6), so the height stays 26.5.
            Assert.Equal(new Vector3(11, 26.5, 12.5), secondRifleman.Position);
            Assert.Equal(new Orientation2(180), secondRifleman.Orientation);
            Assert.DoesNotContain(simulation.MadeEntities, made => made.Payload.Label == "Sniper");
            Entity<Sim> withoutStartLocation = Made(simulation, "Commander 3", Entity<Sim>.None).Entity;
            // Commander 3 is made, but with only two start locations nothing is spawned for it.
            Assert.DoesNotContain(simulation.MadeEntities, made => made.Payload.CreationPayload.CommanderEntity == withoutStartLocation);
            // Per commander, the Depot's anchor event then a viewport focus on the spawn point;
            // the Rifleman gets no anchor event.
            Assert.Equal(new object[]
                {
                    ConnectSpawnedEntityToAnchorEvent.GetEvent(Made(simulation, "Depot", first).Entity),
                    FocusViewportEvent<Sim>.GetEvent(first, new Vector2(2, 2)),
                    ConnectSpawnedEntityToAnchorEvent.GetEvent(Made(simulation, "Depot", second).Entity),
                    FocusViewportEvent<Sim>.GetEvent(second, new Vector2(10, 12)),
                },
                simulation.EventSystem.Posted.Take(4));
        }

        [Fact]
        public void PostSetUp_PlacesTheLevelObjectsAtTheirCellCentres_ThenStartsTheGame()
        {
            OrcaSimulation simulation = TestHost.Start(TestHost.PopulationCapBuffID);
            Entity<Sim> second = Made(simulation, "Commander 1", Entity<Sim>.None).Entity;
            var refinery = Made(simulation, "Refinery", second);
            var rock = Made(simulation, "Rock", Entity<Sim>.None);

            // Level objects stand at cell centres: cell (3, 4) gives (7, 9), and cell id 4*8+3 =
            // 35 gives height 17.5; South gives 270.
            Assert.Equal(new Vector3(7, 17.5, 9), refinery.Payload.CreationPayload.Position);
            Assert.Equal(new Orientation2(270), refinery.Payload.CreationPayload.Orientation);
            Assert.Equal(new Vector3(13, 11, 5), rock.Payload.CreationPayload.Position);
            // The Crate's requirement is unmet; the Watchtower is not made either.
            Assert.DoesNotContain(simulation.MadeEntities, made => made.Payload.Label is "Watchtower" or "Crate");
            // After the four start-location events come the Refinery's two registrations under its
            // script name, then GameStartEvent; the Rock, with no script name, registers nothing.
            Assert.Equal(new object[]
                {
                    RegisterScriptEntityEvent.GetEvent("refinery", refinery.Entity),
                    RegisterNamedEntityToNISEvent.GetEvent("refinery", refinery.Entity),
                    GameStartEvent.GetEvent(),
                },
                simulation.EventSystem.Posted.Skip(4));
        }

        [Fact]
        public void AddCustomLuaMetadata_ShowsThroughGetCustomLuaMetadata_AndRefusesARepeatedKey()
        {
            OrcaSimulation simulation = TestHost.Create(TestHost.PopulationCapBuffID);
            // Read before anything is added, yet it shows the later entry, so it is a live view
            // rather than a copy.
            IReadOnlyDictionary<string, string> metadata = simulation.GetCustomLuaMetadata();
            simulation.AddCustomLuaMetadata(new Dictionary<string, string> { ["mission"] = "harbour" });

            Assert.Equal("harbour", metadata["mission"]);
            Assert.Throws<ArgumentException>(() => simulation.AddCustomLuaMetadata(new Dictionary<string, string> { ["mission"] = "delta" }));
        }

        /// <summary>
        /// Single fails unless exactly one entity matches label and owner, so each lookup also
        /// checks nothing was made twice.
        /// </summary>
        static (Entity<Sim> Entity, EntityMakerPayload<SimCreationPayload> Payload) Made(OrcaSimulation simulation, string label, Entity<Sim> owner) =>
            simulation.MadeEntities.Single(made => made.Payload.Label == label && made.Payload.CreationPayload.CommanderEntity == owner);
    }
}
