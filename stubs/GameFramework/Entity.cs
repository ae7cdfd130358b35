// Stand-in for GameFramework's entity module: the entity and its logic base, and the component hiding shown entities.
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The game spawns its enemies and bosses through its own pool, not through this component,
    /// so no entity is ever loading or shown here and hiding them all finds none.
    /// </summary>
    public sealed class EntityComponent : GameFrameworkComponent
    {
        public void HideAllLoadingEntities()
        {
        }

        public void HideAllLoadedEntities()
        {
        }
    }

    public sealed class Entity : MonoBehaviour
    {
        public int Id { get; }
    }

    public abstract class EntityLogic : MonoBehaviour
    {
        public Entity Entity
        {
            get { return GetComponent<Entity>(); }
        }

        public string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform CachedTransform
        {
            get { return transform; }
        }

        protected virtual void OnShow(object userData)
        {
        }
    }
}
