// Stand-in for the RIA Services client runtime: the domain context, its queries and loads.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    public abstract class DomainContext
    {
        private readonly DomainClient domainClient;
        private EntityContainer entityContainer;

        protected DomainContext(DomainClient domainClient)
        {
            this.domainClient = domainClient;
        }

        public EntityContainer EntityContainer
        {
            get { return this.entityContainer ?? (this.entityContainer = this.CreateEntityContainer()); }
        }

        protected abstract EntityContainer CreateEntityContainer();

        protected void ValidateMethod(string methodName, IDictionary<string, object> parameters)
        {
            ParameterInfo[] expected = this.GetType().GetMethod(methodName).GetParameters();
            parameters = parameters ?? new Dictionary<string, object>();
            foreach (ParameterInfo parameter in expected)
            {
                if (!parameters.TryGetValue(parameter.Name, out object value) || (value != null && !parameter.ParameterType.IsInstanceOfType(value)))
                {
                    throw new ArgumentException(methodName + " needs a value of type " + parameter.ParameterType.Name + " for " + parameter.Name + ".");
                }
            }
            if (parameters.Count != expected.Length)
            {
                throw new ArgumentException(methodName + " takes " + expected.Length + " parameters, not " + parameters.Count + ".");
            }
        }

        protected EntityQuery<TEntity> CreateQuery<TEntity>(string queryName, IDictionary<string, object> parameters, bool hasSideEffects, bool isComposable) where TEntity : Entity
        {
            // This stub ignores the parameters and both flags. RIA Services keeps them on the
            // query it returns.
            return new EntityQuery<TEntity>(queryName);
        }

        // Returns at once; Completed is raised on the calling thread's SynchronizationContext.
        public LoadOperation<TEntity> Load<TEntity>(EntityQuery<TEntity> query) where TEntity : Entity
        {
            LoadOperation<TEntity> operation = new LoadOperation<TEntity>();
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            context.OperationStarted();
            this.domainClient.Query(query.QueryName).ContinueWith(task => context.Post(state =>
            {
                context.OperationCompleted();
                if (task.IsFaulted)
                {
                    Exception error = task.Exception.InnerException;
                    operation.Complete(Enumerable.Empty<TEntity>(), new InvalidOperationException("Load operation failed for query '" + query.QueryName + "'. " + error.Message, error));
                    // This stub rethrows every failed load after Completed. RIA Services rethrows
                    // only when no handler called MarkErrorAsHandled, which this stub's
                    // LoadOperation lacks.
                    throw operation.Error;
                }
                foreach (Entity included in task.Result.IncludedResults ?? Enumerable.Empty<Entity>())
                {
                    this.EntityContainer.Merge(included);
                }
                operation.Complete(task.Result.RootEntities.Select(this.EntityContainer.Merge).Cast<TEntity>().ToList(), null);
            }, null));
            return operation;
        }
    }

    public sealed class EntityQuery<TEntity> where TEntity : Entity
    {
        internal EntityQuery(string queryName)
        {
            this.QueryName = queryName;
        }

        internal string QueryName { get; }
    }

    public sealed class LoadOperation<TEntity> where TEntity : Entity
    {
        public event EventHandler Completed;

        public IEnumerable<TEntity> Entities { get; private set; } = Enumerable.Empty<TEntity>();

        public Exception Error { get; private set; }

        public bool HasError
        {
            get { return this.Error != null; }
        }

        internal void Complete(IEnumerable<TEntity> entities, Exception error)
        {
            this.Entities = entities;
            this.Error = error;
            this.Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}
