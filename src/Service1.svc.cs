/*
 * Answers a policy-number lookup by forwarding it to a configured upstream endpoint, logging the
 * exchange through two stored procedures, and turning the upstream JSON into the nested
 * Pol_Response classes. GetData inserts a log row, calls callGetApi, then records the body or
 * error text against the insert's returned id before choosing the outcome. callGetApi reports
 * failure through its return value and ref string rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Text;
using System.Collections;
using System.Configuration;
using System.Web.Script.Serialization;

namespace PolInsured_Wrapper
{
    public class Service1 : IService1
    {
        /// <summary>
        /// Returns the deserialized policy on success; on an upstream failure it returns null with
        /// a 502 status, so callers must check the status rather than expect an exception.
        /// </summary>
        public Pol_Response GetData(string id)
        {
            // A null id becomes an empty segment and reserved characters are percent-encoded, e.g.
            // id "A/1" yields the setting followed by "A%2F1/null"; a missing HealthCoreUrl
            // setting concatenates as empty.
            string strRequestPath = ConfigurationManager.AppSettings["HealthCoreUrl"] + Uri.EscapeDataString(id ?? string.Empty) + "/null";
            DAL objDAL = new DAL();
            Hashtable param = new Hashtable();
            // The logged request URI uses the raw id, not the escaped form sent upstream.
            param.Add("@RequestUri", "https://esb.example/PolInsured_Wrapper/Service1.svc/PolicyNumber?value=" + id);
            param.Add("@RequestMessage", string.Empty);
            // The insert runs before the upstream call, so the request is recorded even if that
            // call waits until its timeout.
            int logId = objDAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", param);
            string responseMessage = string.Empty;
            bool success = callGetApi(strRequestPath, ref responseMessage);
            // Clearing the reused table keeps the insert's parameters from also being passed to
            // the update procedure.
            param.Clear();
            param.Add("@Id", logId);
            param.Add("@ResMessage", responseMessage);
            // The update runs on both paths, so failed calls are logged with their exception text.
            objDAL.execute_sprc("SP_UpdateLogs", param);
            if (!success)
            {
                // The caller receives a 502 with the upstream error text as the status description
                // instead of a policy body.
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.BadGateway;
                WebOperationContext.Current.OutgoingResponse.StatusDescription = responseMessage;
                return null;
            }

            JavaScriptSerializer js = new JavaScriptSerializer();
            // Keys absent from the JSON leave properties null; a body that is not valid JSON
            // throws out of this method after the log update has already run.
            return js.Deserialize<Pol_Response>(responseMessage);
        }

        /// <summary>
        /// Any exception, including a WebException for a non-success HTTP status, is caught: the
        /// method then returns false and responseMessage holds the exception message instead of a
        /// body.
        /// </summary>
        public bool callGetApi(string url, ref string responseMessage)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                // A null proxy sends the request directly, bypassing any system default proxy.
                request.Proxy = null;
                request.ProtocolVersion = HttpVersion.Version11;
                request.ContentType = "application/json";
                // Timeout is in milliseconds: 300000 is five minutes.
                request.Timeout = 300000;
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    // The whole body is read as UTF-8 regardless of any charset the response
                    // declares.
                    responseMessage = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                responseMessage = ex.Message;
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Root wrapper mirroring a JSON body shaped as {"Response": {"PolicyDetail": {...},
    /// "InsuredDetail": [...]}}.
    /// </summary>
    public class Pol_Response
    {
        public Response Response { get; set; }
    }
    public class Response
    {
        public PolicyDetail PolicyDetail { get; set; }
        public List<InsuredDetail> InsuredDetail { get; set; }
    }
    /// <summary>
    /// Every scalar field, including dates, counts and amounts, is declared as a string; nothing in
    /// this code parses them into dates or numbers.
    /// </summary>
    public class PolicyDetail
    {
        public string PolicyNumber { get; set; }
        public string PolicyStatus { get; set; }
        public string Plan { get; set; }
        public string MasterPolicyNumber { get; set; }
        public string Product { get; set; }
        public string FamilyDefinition { get; set; }
        public string UWDependentEntitlement { get; set; }
        public string ApplicationDate { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string Tenure { get; set; }
        public string BusinessType { get; set; }
        public string CKYC_Number { get; set; }
        public string CKYC_Flag { get; set; }
        public string AML_Flag { get; set; }
        public string If_FaceMatch { get; set; }
        public string Hyper_verge_opd_status { get; set; }
        public string Digi_Locker_Verified { get; set; }
        public string Kyc_Transition_id { get; set; }
        public string Politically_Exposed_Person { get; set; }
        public string ApplicationNo { get; set; }
        public string Post_issuance_date { get; set; }
        public string Post_issuance_time { get; set; }
        public string NumberofAdults { get; set; }
        public string NumberofChildren { get; set; }
        public string PolicyOwnerName { get; set; }
        public string PolicyOwnerFirstName { get; set; }
        public string PolicyOwnerMiddleName { get; set; }
        public string PolicyOwnerLastName { get; set; }
        public string CustomerCode { get; set; }
        public string DateOfBirth { get; set; }
        public string ProposarAge { get; set; }
        public string Gender1 { get; set; }
        public string MaritalStatus { get; set; }
        public HomeAddress HomeAddress { get; set; }
        public MailingAddress MailingAddress { get; set; }
        public string Nationality { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string vchNominee { get; set; }
        public string Relationship { get; set; }
        public string NomineeContactNumber { get; set; }
        public string SumInsured { get; set; }
        public string BasicPremium { get; set; }
        public string UWLoading { get; set; }
        public string Discounts { get; set; }
        public string NetPremium { get; set; }
        public string TAXDetails { get; set; }
        public string AnnualPremium { get; set; }
        public string agentCode { get; set; }
        public string agentName { get; set; }
        public string agentPhoneNo { get; set; }
        public string agentEmail { get; set; }
        public string channel { get; set; }
        public string smCode { get; set; }
        public string smName { get; set; }
        public string smPhoneNo { get; set; }
        public string smEmail { get; set; }
        public string Policy_Expired { get; set; }
    }
    public class HomeAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Pincode { get; set; }
        public string Country { get; set; }
    }
    public class MailingAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Pincode { get; set; }
        public string Country { get; set; }
    }
    public class InsuredDetail
    {
        public string InsuredName { get; set; }
        public string DateOfBirth { get; set; }
        public string Gender { get; set; }
        public string Relationship { get; set; }
        public string Age { get; set; }
        public string SumInsured { get; set; }
    }
}
