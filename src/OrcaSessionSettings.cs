/*
 * Session settings for a match. The engine's tick, size, player, clock, backlog, seed and
 * start-location values go to SimulationBaseSettings. The level, the AI-commander flag, the
 * population-cap buff id and the two starting resource amounts stay here as read-only fields.
 */
using Carbon.Core;
using Carbon.Core.Numerics.Q64;
using Carbon.Simulation;
using Carbon.Simulation.Data;

namespace Game.Gameplay
{
    public class OrcaSessionSettings : SimulationBaseSettings
    {
        public readonly LevelAttributes Level;
        public readonly bool SupportsAICommanders;
        public readonly Suid PopulationCapBuffID;
        public readonly Real FuelInitCap;
        public readonly Real MaterialsInitCap;

        /// <summary>
        /// The level is kept only in this class and is not passed to the base constructor.
        /// </summary>
        public OrcaSessionSettings(
            int millisecondsPerTick,
            int millisecondsPerSyncTick,
            int maxEntities,
            int maxComponentsPerEntity,
            PlayerLoadoutSlot[] playerLoadouts,
            IClock wallClock,
            LevelAttributes level,
            int maxBackloggedTicks,
            int rngSeed,
            bool supportsAICommanders,
            bool randomStartLocations,
            Suid populationCapBuffID,
            Real fuelInitAmount,
            Real materialsInitAmount)
            : base(millisecondsPerTick, millisecondsPerSyncTick, maxEntities, maxComponentsPerEntity, playerLoadouts, wallClock, maxBackloggedTicks, rngSeed, randomStartLocations)
        {
            Level = level;
            SupportsAICommanders = supportsAICommanders;
            PopulationCapBuffID = populationCapBuffID;
            // The amounts handed in as fuelInitAmount and materialsInitAmount are stored as
            // FuelInitCap and MaterialsInitCap.
            FuelInitCap = fuelInitAmount;
            MaterialsInitCap = materialsInitAmount;
        }
    }
}
