// Stand-in for the part of IIS's WCF hosting that Mono's ASP.NET host lacks: one service instance
// per call, as WCF on .NET gives a sessionless binding, the request's own HttpContext on the
// thread that runs the operation, as ASP.NET compatibility mode gives it, and no ambient transaction
// left over from opening the host. Named by OrderStatus.svc.
namespace Stubs
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Transactions;
    using System.Web;
    using System.Web.Compilation;

    public class OrderStatusHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(BuildManager.GetType(constructorString, true), baseAddresses);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.PerCall;
            host.Description.Behaviors.Add(new RequestContextBehavior());
            // Opening the host under Mono leaves a transaction scope that it never ends on this thread (its transaction
            // flow listener opens one); operations later run here would write in that transaction, never committed.
            host.Opened += (sender, e) => Transaction.Current = null;
            return host;
        }
    }

    internal class RequestContextBehavior : IServiceBehavior, ICallContextInitializer
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channel in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher endpoint in channel.Endpoints)
                {
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                    {
                        operation.CallContextInitializers.Add(this);
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
        {
            object context = Property(OperationContext.Current.RequestContext, "Context");
            HttpContext.Current = (HttpContext)Property(context, "Source");
            return null;
        }

        public void AfterInvoke(object correlationState)
        {
            HttpContext.Current = null;
        }

        private static object Property(object instance, string name)
        {
            return instance.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(instance);
        }
    }
}
