// Stand-in for the RIA Services client runtime: the container of a context's entity sets.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    [Flags]
    public enum EntitySetOperations
    {
        None = 0,
        Add = 1,
        Edit = 2,
        Remove = 4,
        All = Add | Edit | Remove
    }

    public abstract class EntityContainer
    {
        private readonly Dictionary<Type, EntitySet> entitySets = new Dictionary<Type, EntitySet>();

        protected void CreateEntitySet<TEntity>(EntitySetOperations setOperations) where TEntity : Entity
        {
            this.entitySets[typeof(TEntity)] = new EntitySet<TEntity>(this, setOperations);
        }

        public EntitySet<TEntity> GetEntitySet<TEntity>() where TEntity : Entity
        {
            return (EntitySet<TEntity>)this.entitySets[typeof(TEntity)];
        }

        // Gives the loaded entity of the same identity, or loads this one into its set.
        internal Entity Merge(Entity entity)
        {
            return this.entitySets[entity.GetType()].Merge(entity);
        }
    }

    public abstract class EntitySet : IEnumerable
    {
        private readonly Dictionary<object, Entity> byIdentity = new Dictionary<object, Entity>();
        protected readonly List<Entity> entities = new List<Entity>();

        internal EntitySet(EntityContainer container, EntitySetOperations operations)
        {
            this.Container = container;
            this.Operations = operations;
        }

        internal EntityContainer Container { get; }

        internal EntitySetOperations Operations { get; }

        internal Entity Merge(Entity entity)
        {
            if (this.byIdentity.TryGetValue(entity.GetIdentity(), out Entity loaded))
            {
                return loaded;
            }
            this.byIdentity.Add(entity.GetIdentity(), entity);
            this.entities.Add(entity);
            entity.EntitySet = this;
            return entity;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.entities.GetEnumerator();
        }
    }

    public sealed class EntitySet<TEntity> : EntitySet, IEnumerable<TEntity> where TEntity : Entity
    {
        internal EntitySet(EntityContainer container, EntitySetOperations operations) : base(container, operations)
        {
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return this.entities.Cast<TEntity>().GetEnumerator();
        }
    }
}
