// Stands in for the host's SDK: the web service base classes of its four hooks and the settings that
// the host hands them. Each [WebMethod] is where the host calls the hook.
using System.Web.Services;

namespace Biomni.FrontOffice.Sdk.Adapters.RequestUpdate.V71
{
    public abstract class WebServiceRequestUpdateHookBase : WebService
    {
        [WebMethod]
        public void RequestUpdated(int requestId, string clientIdentifier, string directaAPIUrl)
        {
            ProcessUpdateHook(requestId, clientIdentifier, directaAPIUrl);
        }

        protected abstract void ProcessUpdateHook(int requestId, string clientIdentifier, string directaAPIUrl);
    }
}

namespace Biomni.FrontOffice.Sdk.Adapters.Fulfillment.V80
{
    public class FulfillmentHookSettings
    {
        public int RequestId { get; set; }
        public string Parameters { get; set; }
    }

    public abstract class WebServiceFulfillmentHookBase : WebService
    {
        [WebMethod]
        public string FulfilRequest(FulfillmentHookSettings settings)
        {
            return RequestFulfillment(settings);
        }

        protected abstract string RequestFulfillment(FulfillmentHookSettings settings);
    }
}

namespace Biomni.FrontOffice.Sdk.Adapters.RequestUiFieldChanged.V80
{
    public class UIFieldChangedSettings
    {
        public int? RequestId { get; set; }
        public string FieldParameters { get; set; }
    }

    public class FieldMessage
    {
    }

    public abstract class WebServiceUIFieldChangedHookBase : WebService
    {
        [WebMethod]
        public FieldMessage UIFieldChanged(UIFieldChangedSettings settings)
        {
            return ProcessUIFieldChanged(settings);
        }

        protected abstract FieldMessage ProcessUIFieldChanged(UIFieldChangedSettings settings);
    }
}

namespace Biomni.FrontOffice.Sdk.Adapters.RequestEventHook.V84
{
    public class RequestEventHookRequest
    {
        public int Id { get; set; }
    }

    public class RequestEventHookEventOnLoad
    {
        public string Parameters { get; set; }
    }

    public class RequestEventHook<T>
    {
        public RequestEventHookRequest Request { get; set; }
        public T Event { get; set; }
    }

    public class RequestEventHookResult
    {
    }

    public abstract class WebServiceRequestEventHookBase : WebService
    {
        [WebMethod]
        public RequestEventHookResult RequestLoaded(RequestEventHook<RequestEventHookEventOnLoad> requestEventHook)
        {
            return OnLoad(requestEventHook);
        }

        public virtual RequestEventHookResult OnLoad(RequestEventHook<RequestEventHookEventOnLoad> requestEventHook)
        {
            return new RequestEventHookResult();
        }
    }
}
