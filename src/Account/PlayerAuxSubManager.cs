using System;
using System.Collections.Generic;

namespace Miraren.Account
{
    /// <summary>
    /// Calls the game server's generic APIs. With no server, a call answers at once, from what it
    /// was sent: the results hold the call's own arguments.
    /// </summary>
    public class PlayerAuxSubManager : MetaSubManager
    {
        int numOngoingApiCalls;
        DbPlayerAux dbPlayerAux;

        protected override void OnInit()
        {
            dbPlayerAux = new DbPlayerAux();
        }

        /// <summary>
        /// Null until initialised.
        /// </summary>
        public DbPlayerAux GetDbPlayerAux()
        {
            return dbPlayerAux;
        }

        public bool HasOngoingApi()
        {
            return numOngoingApiCalls > 0;
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, true, args);
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, bool isBlocking, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, isBlocking, args);
        }

        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, bool isBlocking, float timeoutSec, params KeyValuePair<string, object>[] args)
        {
            ServerGeneric(api, onSuccess, null, isBlocking, args);
        }

        /// <summary>
        /// onError would get a server error's text; the stand-in server answers every call.
        /// </summary>
        public void ServerGeneric(string api, Action<Dictionary<string, object>> onSuccess, Func<string, bool> onError, bool isBlocking, params KeyValuePair<string, object>[] args)
        {
            SkyDebug.Log("[PlayerAuxSubManager].ServerGeneric " + api);
            Dictionary<string, object> results = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> arg in args)
            {
                results[arg.Key] = arg.Value;
            }
            numOngoingApiCalls++;
            try
            {
                onSuccess?.Invoke(results);
            }
            finally
            {
                numOngoingApiCalls--;
            }
        }
    }
}
