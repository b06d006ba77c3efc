/*
 * Declares the JSON GET contract that maps /PolicyNumber?value={id} onto GetData, binding the
 * query value to id.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace PolInsured_Wrapper
{
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
          RequestFormat = WebMessageFormat.Json,
          ResponseFormat = WebMessageFormat.Json,
          UriTemplate = "/PolicyNumber?value={id}")]
        Pol_Response GetData(string id);
    }    
}
