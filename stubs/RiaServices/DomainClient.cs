// Stand-in for the RIA Services client runtime: the domain clients and what travels on the wire.
namespace System.ServiceModel.DomainServices.Client
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;
    using System.Windows;

    public abstract class DomainClient
    {
        internal abstract Task<QueryResult> Query(string queryName);
    }

    // Queries are HTTP GETs of {serviceUri}/{queryName}, answered with a QueryResult in JSON.
    public sealed class WebDomainClient<TContract> : DomainClient where TContract : class
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly Uri serviceUri;

        public WebDomainClient(Uri serviceUri)
        {
            this.serviceUri = serviceUri;
        }

        internal override async Task<QueryResult> Query(string queryName)
        {
            Uri service = this.serviceUri.IsAbsoluteUri ? this.serviceUri : new Uri(Application.Current.Host.Source, this.serviceUri);
            Type resultType = typeof(TContract).GetMethod("End" + queryName).ReturnType;
            IEnumerable<Type> entityTypes = typeof(TContract).GetMethods().Where(m => m.Name.StartsWith("End")).Select(m => m.ReturnType.GetGenericArguments()[0]);
            using (HttpResponseMessage response = await Http.GetAsync(service.AbsoluteUri.TrimEnd('/') + "/" + queryName))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase + ": " + await response.Content.ReadAsStringAsync());
                }
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(resultType, new DataContractJsonSerializerSettings
                {
                    KnownTypes = entityTypes,
                    DateTimeFormat = new DateTimeFormat("yyyy-MM-ddTHH:mm:ss")
                });
                return (QueryResult)serializer.ReadObject(await response.Content.ReadAsStreamAsync());
            }
        }
    }

    [DataContract]
    public abstract class QueryResult
    {
        [DataMember]
        public IEnumerable<Entity> IncludedResults { get; set; }

        internal abstract IEnumerable<Entity> RootEntities { get; }
    }

    [DataContract]
    public sealed class QueryResult<T> : QueryResult
    {
        [DataMember]
        public IEnumerable<T> RootResults { get; set; }

        internal override IEnumerable<Entity> RootEntities
        {
            get { return (this.RootResults ?? Enumerable.Empty<T>()).Cast<Entity>(); }
        }
    }

    /// <summary>
    /// Empty in this stub, unlike RIA Services, where the fault carries the error code and message
    /// of a failed operation.
    /// </summary>
    [DataContract]
    public sealed class DomainServiceFault
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class RoundtripOriginalAttribute : Attribute
    {
    }
}
