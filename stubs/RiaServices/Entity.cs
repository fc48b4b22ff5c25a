// Stand-in for the RIA Services client runtime: the entity base and the entity's associations.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged
    {
        // The set the entity was loaded into; null for a new entity.
        internal EntitySet EntitySet;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract object GetIdentity();

        internal IEnumerable<TEntity> Loaded<TEntity>() where TEntity : Entity
        {
            return this.EntitySet == null ? Enumerable.Empty<TEntity>() : this.EntitySet.Container.GetEntitySet<TEntity>();
        }

        protected void RaiseDataMemberChanging(string propertyName)
        {
            if (this.EntitySet != null && (this.EntitySet.Operations & EntitySetOperations.Edit) == 0)
            {
                throw new NotSupportedException(this.GetType().Name + " entities are read-only: " + propertyName + " cannot be edited.");
            }
        }

        protected void RaiseDataMemberChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void ValidateProperty(string propertyName, object value)
        {
            EditableAttribute editable = this.GetType().GetProperty(propertyName).GetCustomAttribute<EditableAttribute>();
            if (editable != null && !editable.AllowEdit && (this.EntitySet != null || !editable.AllowInitialValue))
            {
                throw new InvalidOperationException(propertyName + " of a loaded " + this.GetType().Name + " cannot be changed.");
            }
            Validator.ValidateProperty(value, new ValidationContext(this) { MemberName = propertyName });
        }
    }

    public sealed class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> entityPredicate;
        private readonly Action<TEntity> attachAction;
        private readonly Action<TEntity> detachAction;
        private readonly List<TEntity> added = new List<TEntity>();

        public EntityCollection(Entity parent, string memberName, Func<TEntity, bool> entityPredicate, Action<TEntity> attachAction, Action<TEntity> detachAction)
        {
            this.parent = parent;
            this.entityPredicate = entityPredicate;
            this.attachAction = attachAction;
            this.detachAction = detachAction;
        }

        /// <summary>
        /// Add and Remove raise no change notification in this stub, unlike RIA Services, where
        /// EntityCollection raises CollectionChanged and EntityAdded or EntityRemoved.
        /// </summary>
        public void Add(TEntity entity)
        {
            if (!this.Contains(entity))
            {
                this.added.Add(entity);
                this.attachAction(entity);
            }
        }

        public void Remove(TEntity entity)
        {
            if (this.Contains(entity))
            {
                this.added.Remove(entity);
                this.detachAction(entity);
            }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return this.parent.Loaded<TEntity>().Where(this.entityPredicate).Union(this.added).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public sealed class EntityRef<TEntity> where TEntity : Entity
    {
        private readonly Entity parent;
        private readonly Func<TEntity, bool> entityPredicate;
        private bool isSet;
        private TEntity entity;

        public EntityRef(Entity parent, string memberName, Func<TEntity, bool> entityPredicate)
        {
            this.parent = parent;
            this.entityPredicate = entityPredicate;
        }

        public TEntity Entity
        {
            get { return this.isSet ? this.entity : this.parent.Loaded<TEntity>().FirstOrDefault(this.entityPredicate); }
            set { this.entity = value; this.isSet = true; }
        }
    }
}
