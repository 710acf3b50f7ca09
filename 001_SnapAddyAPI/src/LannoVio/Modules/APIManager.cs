/*
 * Wraps one snapAddy GET client, built from the program's base URL and an account's decrypted API
 * key, and turns its replies into questionnaires, participants or a visit report file.
 * SetGetRequest or a TestApiConnection call that gets past the empty-key check must run first,
 * because every load method throws while the client is still null. Cancelled, empty or failed
 * replies come back as null, except for participants, which come back as an empty list.
 */
using LanvaRia.Communications;
using LanvaRia.Libraries;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using LannoVio.Entities;
using CL_SnapAddy_Communicationsmodule.SnapAddy_Library;
using DevExpress.XtraSplashScreen;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LannoVio.Modules
{
    public class APIManager
    { 
        /// <summary>
        /// Shared by all load methods and replaced by each SetGetRequest and by each
        /// TestApiConnection call that gets past the empty-key check.
        /// </summary>
        private GetRequest getRequest;
        public void SetGetRequest(SnapAddyAccount account)
        {
            getRequest = new GetRequest(ProgramInfo.baseURL, CL_Secure_Password.Decrypt(account.apiKey));
        }
              
        /// <summary>
        /// Returns true only when an unfiltered questionnaire request returns a reply whose
        /// aPIInformation is null. An empty key returns false and leaves the previous client in
        /// place; exceptions are shown in a dialog, logged and turned into false.
        /// </summary>
        public bool TestApiConnection(SnapAddyAccount account)
        {
            try
            {                  
                if (string.IsNullOrEmpty(CL_Secure_Password.Decrypt(account.apiKey)))
                {
                    return false;
                }
                // The client is replaced before the test request, so it stays set for later loads
                // even when the test fails.
                getRequest = new GetRequest(ProgramInfo.baseURL, CL_Secure_Password.Decrypt(account.apiKey));
                if (getRequest.getAllQuestionnaire(null).aPIInformation == null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                new SelreNex.staticFunctions.DlgError(ex, "Verbindungstest").ShowDialog();
                ProgramInfo.Logger.Error(ex);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Asks only for finalized questionnaires and returns the list whenever one is present,
        /// without looking at aPIInformation.
        /// </summary>
        public List<Questionnaire> LoadAllLiveQuestionnare()
        {
            if(getRequest == null)
                throw new Exception("Api nicht konfiguriert");
            List<APIParameters> parameters = new List<APIParameters>();

            SplashScreenManager.Default?.SetWaitFormDescription("Fragebögen laden");

            //Add Filters
            parameters.Add(new APIParameters("finalizedOnly", "finalizedOnly"));

            //Request Quesionnaire
            SnapAddyAPIResponse response = getRequest.getAllQuestionnaire(parameters);
            // The cancel flag is read after the request returns, so a cancelled run still waits
            // for the call and then drops its result.
            if (ProgramInfo.CancelFlag || response == null || response.QuestionnaireList == null)
                return null;
            
            return response.QuestionnaireList;
        }
        public List<Questionnaire> LoadAllQuestionnare(List<APIParameters> parameters)
        {
            if (getRequest == null)
                throw new Exception("Api nicht konfiguriert");

            SplashScreenManager.Default?.SetWaitFormDescription("Fragebögen laden");
            //Request Quesionnaire
            SnapAddyAPIResponse response = getRequest.getAllQuestionnaire(parameters);
            // An error answer (e.g. 401 for a wrong API key) carries aPIInformation beside an empty list.
            if (ProgramInfo.CancelFlag || response == null || response.QuestionnaireList == null || response.aPIInformation != null)
                return null;

            return response.QuestionnaireList;
        }
        /// <summary>
        /// Asks for the participants of one questionnaire by its Id; a missing reply or list
        /// becomes an empty list, so callers can loop without a null check.
        /// </summary>
        public List<Participant> LoadAllParticipants(Questionnaire questionnaire)
        {
            if (getRequest == null)
                throw new Exception("Api nicht konfiguriert");
            SnapAddyAPIResponse response = getRequest.getAllParticipantsInQuestionnaire(new List<APIParameters>() { new APIParameters("questionnaireId", questionnaire.Id)}, questionnaire);
            if (response == null || response.Participants == null)
                return new List<Participant>();
            
            return response.Participants;
        }
        public byte[] LoadVisitreportFile(Questionnaire questionnaire, Participant participant)
        {
            if (getRequest == null)
                throw new Exception("Api nicht konfiguriert");
            // The report is always requested with lang=de; a missing reply gives null.
            SnapAddyAPIResponse response = getRequest.getVisitReportfile(new List<APIParameters>() { new APIParameters("lang", "de")}, questionnaire, participant);
            if(response == null)
                return null;
            return response.byteArray;
        }
    }
}
