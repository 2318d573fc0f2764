// A plain stand-in for the Carbon engine's core types, which can't be had: see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Carbon.Core;
using Carbon.Core.Entities;
using Carbon.Core.Grid;
using Carbon.Core.Map;
using Carbon.Core.Numerics.Q64;
using Carbon.Simulation;

namespace Carbon.Core
{
    /// <summary>
    /// An id of an attribute object; the default value is Empty.
    /// </summary>
    public readonly record struct Suid(ulong Value)
    {
        public static readonly Suid Empty = default;

        public bool IsEmpty() => this == Empty;
    }

    public interface IClock;
}

namespace Carbon.Core.Collections
{
    public class Collection<T>(int capacity) : List<T>(capacity);
}

namespace Carbon.Core.Numerics.Q64
{
    /// <summary>
    /// A real number; the stand-in keeps it as a double, not in fixed point.
    /// </summary>
    public readonly record struct Real(double Value)
    {
        public static implicit operator Real(double value) => new Real(value);

        public static Real operator +(Real a, Real b) => new Real(a.Value + b.Value);

        public static Real operator *(Real a, Real b) => new Real(a.Value * b.Value);

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public readonly record struct Vector2(Real X, Real Y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
    }

    /// <summary>
    /// A world position, Y up: a map position (x, y) at height h is (x, h, y).
    /// </summary>
    public readonly record struct Vector3(Real X, Real Y, Real Z);

    /// <summary>
    /// A facing on the map, in degrees anticlockwise from east.
    /// </summary>
    public readonly record struct Orientation2(Real Degrees);
}

namespace Carbon.Core.Grid
{
    public readonly record struct GridCellID(int Value);

    public enum GridCellNeighbour
    {
        East,
        NorthEast,
        North,
        NorthWest,
        West,
        SouthWest,
        South,
        SouthEast,
    }

    /// <summary>
    /// A grid of square cells, width cells across and each cellSize world units wide; cell ids run
    /// along the rows.
    /// </summary>
    public sealed class GridRect(int width, Real cellSize)
    {
        public Real CellSize => cellSize;

        public GridCellID GetCellID(int x, int y) => new GridCellID(y * width + x);

        public GridCellID GetCellID(Vector2 position) => GetCellID((int)Math.Floor(position.X.Value / cellSize.Value), (int)Math.Floor(position.Y.Value / cellSize.Value));

        public Vector2 GetCellCenterPosition(GridCellID cellId) => new Vector2((cellId.Value % width + 0.5) * cellSize.Value, (cellId.Value / width + 0.5) * cellSize.Value);
    }

    /// <summary>
    /// The height of each cell, indexed by cell id.
    /// </summary>
    public sealed class HeightGridLayer(Real[] cellHeights)
    {
        public Vector3 GetPositionWithHeight(GridRect gridRect, Vector2 position) => new Vector3(position.X, cellHeights[gridRect.GetCellID(position).Value], position.Y);
    }

    public sealed class AnchorGridLayer<T>;
}

namespace Carbon.Core.Map
{
    /// <summary>
    /// The map's grid and the layers that the host gives it.
    /// </summary>
    public sealed class RTSGameMap(GridRect gridRect, params object[] layers)
    {
        public GridRect GridRect => gridRect;

        public T GetLayer<T>() => layers.OfType<T>().FirstOrDefault();
    }
}

namespace Carbon.Core.Pathfinding
{
    public enum PathfindingType
    {
        Ground,
    }

    public sealed class PathfindingGridLayer;

    public static class PathfindingSimHelper
    {
        /// <summary>
        /// The stand-in's map holds one pathfinding layer, which serves every pathfinding type.
        /// </summary>
        public static PathfindingGridLayer GetPathfindingGridLayer(RTSGameMap rtsGameMap, PathfindingType pathfindingType) => rtsGameMap.GetLayer<PathfindingGridLayer>();
    }
}

namespace Carbon.Core.Unity
{
    public static class UnityOrientationHelper
    {
        /// <summary>
        /// Each neighbour direction lies 45 degrees on from the one before it, east at 0.
        /// </summary>
        public static Orientation2 GridCellNeighbourToOrientation2(GridCellNeighbour neighbour) => new Orientation2(45 * (int)neighbour);
    }
}

namespace Carbon.Core.Utility.Profiler
{
    public sealed class ScopeBasedProfiler<T>;
}

namespace Carbon.Core.Entities
{
    /// <summary>
    /// An entity handle; None is the default, and the entity system numbers entities from 1.
    /// </summary>
    public readonly record struct Entity<T>(int Id)
    {
        public static readonly Entity<T> None = default;

        public override string ToString() => Id == 0 ? "None" : "#" + Id;
    }

    public enum EntityLifetimeStage
    {
        Normal,
    }

    public sealed class EntityMakerPayload<T>
    {
        public string Label;
        public EntityBlueprint Blueprint;
        public EntityLifetimeStage LifetimeStage;
        public T CreationPayload;
    }

    /// <summary>
    /// A named entity type and its elements, the attribute objects that describe it.
    /// </summary>
    public sealed class EntityBlueprint(string name, params object[] elements)
    {
        public string Name => name;

        public T GetElement<T>() where T : class => elements.OfType<T>().FirstOrDefault();
    }
}

namespace Carbon.Core.Events
{
    /// <summary>
    /// Keeps every event posted to it, in order; the stand-in hands them to no listener.
    /// </summary>
    public sealed class EventSystem
    {
        public readonly List<object> Posted = new List<object>();

        public void Post(object simulationEvent) => Posted.Add(simulationEvent);
    }

    public sealed record GameStartEvent
    {
        public static GameStartEvent GetEvent() => new GameStartEvent();
    }

    public sealed record ConnectSpawnedEntityToAnchorEvent(Entity<Sim> Entity)
    {
        public static ConnectSpawnedEntityToAnchorEvent GetEvent(Entity<Sim> entity) => new ConnectSpawnedEntityToAnchorEvent(entity);
    }

    public sealed record FocusViewportEvent<T>(Entity<T> Commander, Vector2 Position)
    {
        public static FocusViewportEvent<T> GetEvent(Entity<T> commander, Vector2 position) => new FocusViewportEvent<T>(commander, position);
    }

    public sealed record RegisterScriptEntityEvent(string Name, Entity<Sim> Entity)
    {
        public static RegisterScriptEntityEvent GetEvent(string name, Entity<Sim> entity) => new RegisterScriptEntityEvent(name, entity);
    }

    public sealed record RegisterNamedEntityToNISEvent(string Name, Entity<Sim> Entity)
    {
        public static RegisterNamedEntityToNISEvent GetEvent(string name, Entity<Sim> entity) => new RegisterNamedEntityToNISEvent(name, entity);
    }
}

namespace Carbon.Core.Services
{
    public interface IUse<T>
    {
        void Bind(T service);

        void Unbind(T service);
    }

    /// <summary>
    /// Services by type; a service that this context does not hold is looked up in its parent.
    /// </summary>
    public sealed class ServiceContext(string name, ServiceContext parent)
    {
        private readonly Dictionary<Type, object> mServices = new Dictionary<Type, object>();

        public void AddService<T>(T service) => mServices.Add(typeof(T), service);

        public T GetService<T>(bool required)
        {
            if (mServices.TryGetValue(typeof(T), out object service))
                return (T)service;

            if (parent != null)
                return parent.GetService<T>(required);

            if (required)
                throw new InvalidOperationException($"No {typeof(T).Name} in the service context '{name}' or its parents.");

            return default;
        }
    }
}

namespace Carbon.Attributes
{
    /// <summary>
    /// A reference to an attribute object; empty when it refers to none.
    /// </summary>
    public readonly struct AttributeReference<T>(T referenceObject) where T : class
    {
        public T ReferenceObject => referenceObject;

        public bool IsEmpty() => referenceObject == null;

        public static implicit operator AttributeReference<T>(T referenceObject) => new AttributeReference<T>(referenceObject);

        public static explicit operator T(AttributeReference<T> reference) => reference.ReferenceObject;
    }

    /// <summary>
    /// The attribute objects that the host stores, by id.
    /// </summary>
    public sealed class AttributeDB
    {
        private readonly Dictionary<Suid, object> mObjects = new Dictionary<Suid, object>();

        public void Add(Suid id, object attributeObject) => mObjects.Add(id, attributeObject);

        public T GetObject<T>(Suid id) where T : class => mObjects.GetValueOrDefault(id) as T;
    }
}
