using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace IAStorUtil.Remoting
{
    /// <summary>
    /// Disconnect leaves mChannel null, so a null field means no channel is held. Connect replaces
    /// it on each successful call.
    /// </summary>
    public static class Channel
    {
        // used to service incoming requests from remote clients. 
        private static IpcChannel mChannel;

        /// <summary>
        /// Connect to Storage System
        /// </summary>
        /// <returns>True if connecting to storage succeeds</returns>
        public static bool Connect()
        {
            // Stays false unless every step through channel registration completes.
            bool ret = false;

            try
            {
                // The channel gets both a server and a client sink provider, so it both accepts
                // incoming calls and makes outgoing ones.
                BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();

                // Low lets the service's callbacks through but no object graph that another local
                // process could send to run code while it is deserialized.
                serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

                BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();

                //default to everyone, which is nonsecure anyway.
                string group = "everyone";

                // Try get the 'Everyone' group by its SID

                IdentityReferenceCollection irc = new IdentityReferenceCollection();
                try
                {
                    irc = WindowsIdentity.GetCurrent().Groups;

                    // Create a SecurityIdentifier object to match the SID with the name
                    SecurityIdentifier id = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    // Translating the SID, rather than using the literal name, finds the group
                    // even where Windows gives Everyone a localized name. If no group matches, the
                    // "everyone" default stays.
                    foreach (IdentityReference idf in irc)
                    {
                        if (idf.Value == id.Value)
                        {
                            // Translate this to a Windows account name
                            NTAccount appAccount = (NTAccount)idf.Translate(typeof(NTAccount));
                            group = appAccount.Value;
                        }
                    }
                }
                catch (NotImplementedException)
                {
                    // This platform can't list the groups (Mono): keep the "everyone" default.
                }

                IDictionary dict = new Hashtable();
                // The tick count makes the pipe name differ between connections, e.g.
                // "ClientChannel" followed by the current ticks. Invariant culture keeps the
                // number's formatting fixed.
                dict["portName"] = String.Format(CultureInfo.InvariantCulture, "ClientChannel{0}", DateTime.Now.Ticks);
                dict["authorizedGroup"] = group;
                dict["exclusiveAddressUse"] = "false";
                dict["includeVersions"] = "false"; // Specify that when sending (marshaling) objects across the wire that we send the bare minimum version identification - no extra strong naming information if the client is using an .dlls strongly named

                mChannel = new IpcChannel(dict,
                    clientSinkProvider, serverSinkProvider);

                // Security is asked only of a channel that can give it (Mono's IpcChannel can't);
                // the runtime type is asked, since the reference assemblies say every IpcChannel can.
                ChannelServices.RegisterChannel(mChannel, typeof(ISecurableChannel).IsAssignableFrom(mChannel.GetType()));

                // Reached only after registration succeeds. Any exception before this leaves ret
                // false.
                ret = true;
            }
            catch
            {
                // Something failed, fall back to offline
                Disconnect();
            }

            return ret;
        }

        /// <summary>
        /// Disconnect from Storage System
        /// </summary>
        public static void Disconnect()
        {
            // Does nothing when no channel is held, so it may be called more than once.
            if (mChannel != null)
            {
                // A channel that failed to register is only stopped from listening.
                if (Array.IndexOf(ChannelServices.RegisteredChannels, mChannel) >= 0)
                    ChannelServices.UnregisterChannel(mChannel);
                else
                    mChannel.StopListening(null);
                // Cleared so the next Connect starts from no channel.
                mChannel = null;
            }
        }
    }
}
