// Stand-in for the BraveTo.SunBurn engine's scene: the object manager keeps the entities
// submitted to it and finds them by bounding-box overlap, the collision manager casts rays
// against their boxes, and lighting answers neutral values. Engine scenes are not written:
// a scene without a content file loads empty.
using System.Collections.Generic;
using System.Linq;
using BraveTo.SunBurn.Engine.Collision;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Engine.Editor;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Engine.Core
{
    public interface IManagerService
    {
    }

    public interface IManagerServiceProvider
    {
    }

    public interface IRenderableManager
    {
    }

    public interface IMovableObject
    {
        Matrix World { get; }
    }

    public interface ISceneState
    {
        Matrix View { get; }
        Matrix Projection { get; }
    }

    public abstract class BasePrimitiveRenderHelper
    {
        protected abstract Microsoft.Xna.Framework.Graphics.PrimitiveType PrimitiveType { get; }
    }

    public enum ObjectFilter
    {
        All,
    }

    public enum DetailPreference
    {
        Low,
        Max,
    }

    public enum SamplingPreference
    {
        Trilinear,
    }

    public class SystemPreferences
    {
        public DetailPreference EffectDetail { get; set; }
        public DetailPreference ShadowDetail { get; set; }
        public DetailPreference PostProcessingDetail { get; set; }
        public DetailPreference LightingDetail { get; set; }
        public float ShadowQuality { get; set; }
        public SamplingPreference TextureSampling { get; set; }
        public int MaxAnisotropy { get; set; }
    }

    public class Scene
    {
        public List<SceneEntity> Entities { get; } = new List<SceneEntity>();
    }

    public class ContentRepository
    {
    }

    /// <summary>
    /// The far plane reaches 1000 units, past the whole world.
    /// </summary>
    public class SceneEnvironment
    {
        public float VisibleDistance { get { return 1000f; } }
    }

    public class SceneState : ISceneState
    {
        public Matrix View { get; private set; }
        public Matrix Projection { get; private set; }

        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment,
            FrameBuffers frameBuffers, bool renderingToScreen)
        {
            View = view;
            Projection = projection;
        }

        public void EndFrameRendering() { }
    }

    public class SunBurnCoreSystem
    {
        public SunBurnCoreSystem(ContentDatabase content) { }

        public void Unload() { }
    }

    public delegate void DisplayCompleteHandler(GameScreen sender);

    /// <summary>
    /// Shows the engine splash for two seconds, then raises DisplayCompleteEvent once.
    /// </summary>
    public class SplashScreenGameScreen : GameScreen
    {
        private double secondsShown;
        private bool complete;

        public event DisplayCompleteHandler DisplayCompleteEvent;

        public override void Update(GameTime gameTime)
        {
            secondsShown += gameTime.ElapsedGameTime.TotalSeconds;
            if (!complete && secondsShown >= 2)
            {
                complete = true;
                if (DisplayCompleteEvent != null)
                    DisplayCompleteEvent(this);
            }
        }
    }

    public class ObjectManager
    {
        private readonly List<SceneEntity> entities = new List<SceneEntity>();

        public void Submit(SceneEntity entity)
        {
            lock (entities) entities.Add(entity);
        }

        internal List<SceneEntity> Entities()
        {
            lock (entities) return new List<SceneEntity>(entities);
        }

        public void FindFast(List<SceneEntity> found)
        {
            found.AddRange(Entities());
        }

        public void Find<T>(List<T> found, ObjectFilter filter) where T : class
        {
            found.AddRange(Entities().OfType<T>());
        }

        public void Find<T>(List<T> found, BoundingBox bounds, ObjectFilter filter) where T : class
        {
            found.AddRange(Entities().Where(e => e.WorldBoundingBox.Intersects(bounds)).OfType<T>());
        }
    }

    public class CollisionManager
    {
        private readonly ObjectManager objects;

        internal CollisionManager(ObjectManager objects)
        {
            this.objects = objects;
        }

        /// <summary>
        /// Reports the nearest entity box the segment crosses; with none, ContactObject is null and
        /// ContactPoint zero.
        /// </summary>
        public void RayCast(Vector3 start, Vector3 end, ref RayCollisionPoint hit)
        {
            hit = new RayCollisionPoint();
            float length = (end - start).Length();
            if (length == 0)
                return;
            Vector3 direction = Vector3.Normalize(end - start);
            var ray = new Microsoft.Xna.Framework.Ray(start.ToXna(), direction.ToXna());
            float nearest = length;
            foreach (SceneEntity entity in objects.Entities())
            {
                BoundingBox box = entity.WorldBoundingBox;
                if (box.Min.ToXna() == box.Max.ToXna())
                    continue;
                float? distance = ray.Intersects(box.ToXna());
                if (distance.HasValue && distance.Value <= nearest)
                {
                    nearest = distance.Value;
                    hit.ContactObject = entity;
                    hit.ContactPoint = start + direction * distance.Value;
                }
            }
        }
    }

    public class LightManager : ILightQuery
    {
        /// <summary>
        /// Gives the same lighting whatever the bounds or the scene's lights, where SunBurn blends
        /// the lights that affect the bounds.
        /// </summary>
        public CompositeLighting GetCompositeLighting(BoundingBox bounds, float ambientBlend, LightingType lightingType)
        {
            return new CompositeLighting
            {
                AmbientColor = Vector3.One,
                DiffuseColor = Vector3.Zero,
                Direction = new Vector3(0, -1, 0)
            };
        }
    }

    public class RenderManager
    {
        /// <summary>
        /// Draws nothing in this stub, whereas SunBurn's render manager renders the submitted
        /// scene.
        /// </summary>
        public void Render() { }
    }

    public class ResourceManager
    {
        private readonly List<object> owned = new List<object>();

        public void AssignOwnership(object resource)
        {
            owned.Add(resource);
        }
    }

    public class SceneInterface
    {
        private readonly List<IManagerService> managers = new List<IManagerService>();
        private readonly HashSet<BaseComponent> initialized = new HashSet<BaseComponent>();

        public ObjectManager ObjectManager { get; private set; }
        public CollisionManager CollisionManager { get; private set; }
        public LightManager LightManager { get; private set; }
        public RenderManager RenderManager { get; private set; }
        public ResourceManager ResourceManager { get; private set; }

        /// <summary>
        /// No editor is attached: the editor client is a stand-in whose editor stays closed.
        /// </summary>
        public void CreateDefaultManagers(RenderingSystemType renderingSystem, CollisionSystemType collisionSystem, bool editor)
        {
            ObjectManager = new ObjectManager();
            CollisionManager = new CollisionManager(ObjectManager);
            LightManager = new LightManager();
            RenderManager = new RenderManager();
            ResourceManager = new ResourceManager();
            SunBurnEditorClient.Instance = new DetachedEditorClient();
            AddManager(SunBurnEditorClient.Instance);
        }

        public void AddManager(IManagerService manager)
        {
            managers.Add(manager);
        }

        public void Submit(Scene scene)
        {
            foreach (SceneEntity entity in scene.Entities)
                ObjectManager.Submit(entity);
        }

        /// <summary>
        /// The preferences are ignored here; SunBurn applies the detail, shadow and sampling
        /// settings to its rendering.
        /// </summary>
        public void ApplyPreferences(SystemPreferences preferences) { }

        /// <summary>
        /// Initializes each entity component once, then updates them all.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            foreach (SceneEntity entity in ObjectManager.Entities())
            {
                foreach (BaseComponent component in entity.Components)
                {
                    if (initialized.Add(component))
                        component.OnInitialize();
                    component.OnUpdate(gameTime);
                }
            }
        }

        public void BeginFrameRendering(ISceneState sceneState) { }

        public void EndFrameRendering() { }
    }
}

namespace BraveTo.SunBurn.Engine.Editor
{
    internal class DetachedEditorClient : SunBurnEditorClient
    {
        public override bool BuildContentProject(int contentprojectfilename)
        {
            return false;
        }
    }
}

namespace BraveTo.SunBurn.Engine.Rendering
{
    public enum RenderingSystemType
    {
        Forward,
    }

    public class FrameBuffers
    {
        /// <summary>
        /// Both arguments are ignored and no buffers are created here, while SunBurn allocates its
        /// frame buffers at the given precision and antialiasing.
        /// </summary>
        public FrameBuffers(BraveTo.SunBurn.Engine.Core.DetailPreference precision, BraveTo.SunBurn.Engine.Core.DetailPreference antialiasing) { }
    }

    public interface ISceneEntity
    {
    }

    public class ComponentCollection : List<BaseComponent>
    {
        private readonly SceneEntity owner;

        internal ComponentCollection(SceneEntity owner)
        {
            this.owner = owner;
        }

        public new void Add(BaseComponent component)
        {
            component.Parent = owner;
            base.Add(component);
        }

        public T GetComponent<T>(bool includeDerived) where T : BaseComponent
        {
            return (T)Find(c => includeDerived ? c is T : c.GetType() == typeof(T));
        }
    }

    /// <summary>
    /// An object of the scene; its world box is its object-space box moved to its world position.
    /// </summary>
    public class SceneEntity : ISceneEntity, BraveTo.SunBurn.Engine.Core.IMovableObject
    {
        public SceneEntity()
        {
            Components = new ComponentCollection(this);
            World = Matrix.Identity;
        }

        public ComponentCollection Components { get; private set; }
        public Matrix World { get; set; }
        public BoundingBox ObjectSpaceBoundingBox { get; set; }

        public BoundingBox WorldBoundingBox
        {
            get
            {
                Vector3 position = World.Translation;
                return new BoundingBox(ObjectSpaceBoundingBox.Min + position, ObjectSpaceBoundingBox.Max + position);
            }
        }
    }

    public class RenderableMesh
    {
    }
}

namespace BraveTo.SunBurn.Engine.Collision
{
    public enum CollisionSystemType
    {
        Physics,
    }

    public struct RayCollisionPoint
    {
        public Vector3 ContactPoint { get; internal set; }
        public object ContactObject { get; internal set; }
    }

    public class CollidableEntity
    {
    }
}

namespace BraveTo.SunBurn.Engine.Components
{
    public abstract class BaseComponent
    {
        internal object Parent { get; set; }

        public virtual void OnInitialize() { }

        public virtual void OnUpdate(GameTime gameTime) { }
    }

    public abstract class BaseComponent<T> : BaseComponent where T : class
    {
        public T ParentObject { get { return Parent as T; } }
    }
}

namespace BraveTo.SunBurn.Engine.Lights
{
    public enum LightingType
    {
        ForwardStatic,
    }

    public struct CompositeLighting
    {
        public Vector3 AmbientColor;
        public Vector3 DiffuseColor;
        public Vector3 Direction;
    }

    public interface ILightQuery
    {
        CompositeLighting GetCompositeLighting(BoundingBox bounds, float ambientBlend, LightingType lightingType);
    }
}
