/*
 * Links a streaming channel to a remote transcoder service through an access token. The token
 * comes from exchanging a short token entered in AuthPopup. It is saved per profile with
 * SaveProfileData and reloaded by LoadTokenCredentials, which falls back to the old profile id.
 * When a stream starts, GetRtmp(StartStreamArgs) reloads the token and fetches the transcoder to
 * fill in the channel's RTMP URL, stream name and publish credentials. It then lets the base class
 * run, starts the transcoder and waits until the RTMP host resolves. Static volatile flags shared
 * by every instance let OnBeforeStreamStop interrupt a start loop that is still polling.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using XSplit.ControlLibrary;

using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;

namespace Brivavan
{
    public class BrivavanAuth : StreamAuth
    {
        #region fields

        private string _apiDomain;
	    protected string accessToken;

	    /// <summary>
	    /// Set to the transcoder's name by AuthenticateUser and stays null until a call there
	    /// succeeds.
	    /// </summary>
	    public string Channelname;

        /// <summary>
        /// Supplies profile storage, localized text, debug output and the channel. Dispose and the
        /// finalizer clear it, and most methods use it without a null check, so it must be set
        /// while they run.
        /// </summary>
        internal BrivavanProps ParentProps;

        /// <summary>
        /// Static, so shared by every instance. OnBeforeStreamStop sets breakStartLoop, and
        /// StartTranscoder reads it after each state poll. startLoopStarted is true only while
        /// StartTranscoder's polling loop runs, and that method resets both flags in its finally
        /// block.
        /// </summary>
        private static volatile bool breakStartLoop;
        private static volatile bool startLoopStarted;
        /// <summary>
        /// The stop-side pair, reset by StopTranscoder before and after its loop; breakStopLoop is
        /// checked there after each state poll.
        /// </summary>
        private static volatile bool breakStopLoop;
        private static volatile bool stopLoopStarted;

        /// <summary>
        /// Per-process caches for the two config properties at the end of the class; null means the
        /// value has not been read yet.
        /// </summary>
        private static long? dnsEntryPropagationWaitTime;
        private static bool? stopTranscoderOnDnsError;
        #endregion fields

        #region properties

        /// <summary>
        /// Parses Api.BASE_URL once and keeps only its host. A null or empty cache is refilled on
        /// the next read, and a malformed base URL makes the Uri constructor throw here.
        /// </summary>
        public override string ApiDomain
        {
            get
            {
                if (String.IsNullOrEmpty(_apiDomain))
                {
                    Uri uri = new Uri(Api.BASE_URL);
                    _apiDomain = uri.Host;
                }
                return _apiDomain;
            }
        }

        public string AccessToken
        {
            get { return accessToken; }
            // Trims surrounding whitespace, so a token with a trailing newline is stored without
            // it; null stays null.
            set { accessToken = value != null ? value.Trim() : null; }
        }

        /// <summary>
        /// Profile keys under which the access token is stored. Both read null once ParentProps has
        /// been cleared.
        /// </summary>
        private string ProfileId
        {
            get { return ParentProps != null ? ParentProps.ProfileId : null; }
        }

        private string ProfileIdOld
        {
            get { return ParentProps != null ? ParentProps.ProfileIdOld : null; }
        }

        #endregion properties

        #region constructors

        public BrivavanAuth(BrivavanProps parent)
            : base()
        {
            ParentProps = parent;
        }

        /// <summary>
        /// Only drops the reference to the parent, as Dispose does; neither touches the token.
        /// </summary>
        ~BrivavanAuth()
        {
            this.ParentProps = null;
        }

        public void Dispose()
        {
            this.ParentProps = null;
        }

        #endregion constructors

        #region interface implementations

        /// <summary>
        /// True when the channel already holds both an RTMP URL and a stream name. As a side
        /// effect, GetRtmp pushes the publish username and password into the RTMP config when both
        /// are set.
        /// </summary>
        public override bool CheckRtmp()
        {
            string rtmpUrl;
            string streamName;

            return GetRtmp(out rtmpUrl, out streamName);
        }

        #endregion interface implementations

        #region methods

        /// <summary>
        /// An empty stream name counts as no configured channel and clears the in-memory token
        /// instead of loading one.
        /// </summary>
        internal void LoadTokenCredentials()
        {
            if (string.IsNullOrEmpty(this.Channel.StreamName))
            {
                this.Deauthorize();
            }
            else
            {
                // load new-style access token
                this.accessToken = ParentProps.GetProfileData<string>(this.ProfileId, "access_token");
                // Falls back to the ProfileIdOld entry only when the ProfileId entry is null or
                // empty; the token is not copied to the new key here.
                if (string.IsNullOrEmpty(accessToken))
                {
                    // check old-style 
                    this.accessToken = ParentProps.GetProfileData<string>(this.ProfileIdOld, "access_token");
                }
            }
        }

        /// <summary>
        /// Fetches the transcoder for the current token and, on success, copies its connection data
        /// into the channel. Returns true only when the API call did not throw and its response
        /// reports no error; otherwise smx carries a localized message for the caller to show. With
        /// an empty token it returns false and leaves smx null.
        /// </summary>
        public bool AuthenticateUser(out ShowMessageException smx)
        {
            bool success = false;
            smx = null;

            if (!string.IsNullOrEmpty(this.AccessToken))
            {
                TranscoderResponse response = null;

                try
                {
                    response = Api.GetTranscoder(this.AccessToken);
                    success = true;
                }
                catch (WebException wex)
                {

                    Utils.LogException(wex, "Failed to get transcoder info");
                    ParentProps.WriteToDebugView("Brivavan: can't get transcoder info, " + wex.Message);

                    // A protocol error with status 404 gets the transcoder-not-found message, with
                    // the exception kept as inner. Any other web failure falls through to the
                    // generic API message.
                    if (wex.Status == WebExceptionStatus.ProtocolError && (wex.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
                    {
                        smx = new ShowMessageException(ParentProps.GetLocalizedText(StringKey.msgGetTranscoderError404), wex);
                    }

                    if (smx == null)
                    {
                        smx = new ShowMessageException(ParentProps.GetLocalizedText(StringKey.msgAPIError));
                    }
                }
                catch (Exception ex)
                {
                    ParentProps.WriteToDebugView("Brivavan: can't get transcoder info, " + ex.Message);
                    smx = new ShowMessageException(ParentProps.GetLocalizedText(StringKey.msgAPIError), ex);
                }

                // At this point success only means the call returned; the response itself may
                // still carry an error.
                if (success)
                {
                    if (!response.IsSuccessful)
                    {
                        Utils.LogException(response.ErrorMessage);
                        smx = new ShowMessageException(ParentProps.GetLocalizedText(StringKey.msgAPIError));
                        success = false;
                    }
                    else
                    {
                        // set stuff on our channel

                        var channelProps = ((ChannelProps) ParentProps).Channel;
	                    var t = response.transcoder;
                        channelProps.RtmpUrl = string.Format("{0}://{1}:{2}/{3}", t.protocol, t.domain_name, t.port, t.application_name);
                        channelProps.StreamName = t.stream_name;
                        channelProps.Username = t.publish_username;
                        channelProps.Password = t.publish_password;
                        this.Channelname = t.name;
                        // ChannelId and Channelname are set only here, and only on success.
                        this.ChannelId = t.id;
                    }
                }
            }
            else
            {
                ParentProps.WriteToDebugView("Brivavan: can't get transcoder info, long token is empty!");
            }

            return success;
        }

        /// <summary>
        /// Reads the URL and stream name already on the channel without calling the API, and is
        /// true only when both are non-empty. Publish credentials go into the RTMP config only when
        /// a URL and stream name exist and both username and password are set; otherwise the config
        /// is left as it was.
        /// </summary>
        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            rtmpUrl = this.Channel.RtmpUrl;
            streamName = this.Channel.StreamName;
            bool hasRtmp = (!String.IsNullOrEmpty(rtmpUrl) && !String.IsNullOrEmpty(streamName));

            if (hasRtmp && !String.IsNullOrEmpty(this.Channel.Username) && !String.IsNullOrEmpty(this.Channel.Password))
            {
                // configure RTMP insecure authentication
                this.Channel.SetRtmpConfig("rtmp_user", this.Channel.Username);
                this.Channel.SetRtmpConfig("rtmp_pwd", this.Channel.Password);
            }
            return hasRtmp;
        }

        /// <summary>
        /// Start-of-stream path: reload the token, authenticate, run the base check, start the
        /// transcoder and wait for its host to resolve. Any failing step ends the chain with b
        /// false. ex then holds the authentication error, a DNS error or null, and a non-null ex is
        /// attached to streamArgs at the end.
        /// </summary>
        public override bool GetRtmp(StartStreamArgs streamArgs)
        {
            // Reloading first picks up a token saved or cleared in the profile since this object
            // last read it.
            this.LoadTokenCredentials();

            ShowMessageException ex;
            bool b = this.AuthenticateUser(out ex);

            // authentication succeeded
            if (b)
            {
                b = base.GetRtmp(streamArgs);
                if (b)
                {
                 	// start transcoder
                   	b = this.StartTranscoder(true);
                	if (b)
                	{
                        // don't complete until DNS is propogated
                        System.Net.IPAddress address = null;
                        System.Net.IPAddress lastAddress = null;
                        // With a wait time of zero or less the lookup loop is skipped and address
                        // stays null. The check below turns that into a no-real-IP error, so such
                        // a setting fails every start.
                        if (DnsEntryPropagationWaitTime > 0)
                        {
                            this.ParentProps.WriteToDebugView("Brivavan: checking host (pre-start)");
                            Uri uri = new Uri(streamArgs.Channel.RtmpUrl);

                            Stopwatch sw = Stopwatch.StartNew();

                            // Runs at least once and repeats until the configured time has
                            // elapsed. With the default 30000 ms and 300 ms sleeps, that is at
                            // most about a hundred lookups.
                            do
                            {
                                try
                                {
                                    // The first resolved address is taken. A failed lookup throws
                                    // into the catch, which keeps the error and tries again.
                                    address = Dns.GetHostAddresses(uri.Host)[0];
                                    if (address != null && !address.Equals(lastAddress ?? (lastAddress = IPAddress.Parse("0.0.0.0"))))
                                    {
                                        this.ParentProps.WriteToDebugView(String.Format("Brivavan: host {0} (pre-start)", address));
                                        streamArgs.SkipPostStartStreamPortCheck = true;
                                        // Clears an error left by an earlier failed lookup, so a
                                        // late success still counts as success.
                                        ex = null;
                                        break;
                                    }
                                    else
                                    {
                                        this.ParentProps.WriteToDebugView(String.Format("Brivavan: host {0} (pre-start)", address));
                                        // sleep for 300ms
                                        Thread.Sleep(300);
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    // Each failure replaces ex, so after a timeout it holds the
                                    // latest lookup error.
                                    ex = new ShowMessageException(this.ParentProps.GetLocalizedText("msgPostStartedStateError_NoRealIP"), ex2);
                                    Thread.Sleep(300);
                                }
                            } while (sw.ElapsedMilliseconds < Brivavan.BrivavanAuth.DnsEntryPropagationWaitTime);
                        }

                        if ((address == null || address.Equals(lastAddress ?? (lastAddress = IPAddress.Parse("0.0.0.0")))) && ex == null)
                        {
                            ex = new ShowMessageException(this.ParentProps.GetLocalizedText("msgPostStartedStateError_NoRealIP"));
                        }
                        // Any DNS failure fails the start. The transcoder that was just started is
                        // stopped, waiting for the stopped state, only when
                        // StopTranscoderOnDnsError is on; otherwise it stays running.
                        if (ex != null)
                        {
                            b = false;
                            ex.EditChannel = false;

                            if (BrivavanAuth.StopTranscoderOnDnsError)
                            {
                                this.StopTranscoder(true);
                            }
                        }
                    }
                    else
                    {
                        // The transcoder did not reach started, so the start is cancelled. ex may
                        // still be null here, in which case no exception is attached.
                        streamArgs.Cancel = true;
                    }
                }
            }

            if (ex != null)
            {
                streamArgs.Exception = ex;
            }

            return b;
        }

        /// <summary>
        /// Polls the transcoder state and sends a start request while it is stopped; returns true
        /// only when a poll sees started. With waitForStartedState true it waits 5 seconds between
        /// polls and keeps going through any other state string. Then only an error state, a failed
        /// start request or breakStartLoop ends the loop. With false it makes one pass. Exceptions
        /// are logged, not thrown, and give false.
        /// </summary>
        internal bool StartTranscoder(bool waitForStartedState)
        {
            this.ParentProps.WriteToDebugView("Brivavan: checking transcoder (pre-start)");

            bool success = false;
            string transcoderState = State.Unknown;

            try
            {
                if (!String.IsNullOrEmpty(this.AccessToken))
                {
                    // The break flag is cleared and the running flag raised before the first poll;
                    // OnBeforeStreamStop sets the break flag only while the running flag is true.
                    BrivavanAuth.breakStartLoop = false;
                    BrivavanAuth.startLoopStarted = true;
                    Stopwatch sw = new Stopwatch();
                    try
                    {
                        do
                        {
                            if (waitForStartedState)
                            {
                                // Restarted at the top of each pass, so the 5 second wait below
                                // includes the time taken by the poll and any start request.
                                sw.Restart();
                            }

                            transcoderState = this.GetState(this.AccessToken);
                            // Checked after the poll, so a stream stop requested during a slow
                            // call prevents another start request.
                            if (BrivavanAuth.breakStartLoop)
                            {
                                break;
                            }
                            if (transcoderState == State.Stopped)
                            {
                                this.ParentProps.WriteToDebugView("Brivavan: starting transcoder");
                                // A successful start request does not end the loop; the next pass
                                // polls again to see whether the transcoder has reached started.
                                StateResponse stateResponse = Api.StartTranscoder(this.AccessToken);
                                if (!stateResponse.IsSuccessful)
                                {

                                    Utils.LogException(stateResponse.error, "Brivavan: failed starting transcoder");
                                    this.ParentProps.ShowError(stateResponse.error);
                                    break;
                                }
                            }
                            else if (transcoderState == State.Started)
                            {
                                success = true;
                                this.ParentProps.WriteToDebugView("Brivavan: transcoder started");
                                break;
                            }
                            else if (transcoderState == State.NotSuccessful || transcoderState == State.NotFound || transcoderState == State.ApiError || transcoderState == State.OtherError)
                            {
                                break;
                            }
                            // Do not stay here forever
                            if (!waitForStartedState || BrivavanAuth.breakStartLoop)
                            {
                                break;
                            }
                            // Spins without sleeping until 5000 ms have passed since the restart
                            // at the top of the pass.
                            do
                            {
                            } while (sw.ElapsedMilliseconds < 5000);
                        } while (transcoderState != State.Started);
                    }
                    finally
                    {
                        // Runs even when an exception escapes, so the static flags never stay set
                        // after the loop and OnBeforeStreamStop will not try to break a loop that
                        // has ended.
                        sw.Stop();
                        BrivavanAuth.startLoopStarted = false;
                        BrivavanAuth.breakStartLoop = false;
                    }
                }
                else
                {
                    this.ParentProps.WriteToDebugView("Brivavan: can't start transcoder, long token is empty!");
                }
            }
            catch (Exception ex)
            {
                this.ParentProps.WriteToDebugView("Brivavan: failed starting transcoder, " + ex.Message);
                Utils.LogException(ex, "Brivavan: failed starting transcoder");
            }

            return success;
        }

        /// <summary>
        /// Mirror of StartTranscoder for stopping: sends a stop request while the state is started
        /// and returns true only when a poll sees stopped. With waitForStoppedState false it makes
        /// one pass. A started transcoder then gets one stop request and the method returns false,
        /// because the break comes before any second poll.
        /// </summary>
        internal bool StopTranscoder(bool waitForStoppedState)
        {
            this.ParentProps.WriteToDebugView("Brivavan: checking transcoder (pre-stop)");

            bool success = false;
            string transcoderState = State.Unknown;

            try
            {
                if (!String.IsNullOrEmpty(this.AccessToken))
                {
                    Stopwatch sw = new Stopwatch();
                    BrivavanAuth.breakStopLoop = false;
                    BrivavanAuth.stopLoopStarted = true;
                    try
                    {
                        do
                        {
                            if (waitForStoppedState)
                            {
                                sw.Restart();
                            }

                            transcoderState = this.GetState(this.AccessToken);
                            if (BrivavanAuth.breakStopLoop)
                            {
                                break;
                            }
                            if (transcoderState == State.Started)
                            {
                                this.ParentProps.WriteToDebugView("Brivavan: stopping transcoder");
                                // As with starting, a successful stop request is confirmed only by
                                // a later poll.
                                StateResponse stateResponse = Api.StopTranscoder(this.AccessToken);
                                if (!stateResponse.IsSuccessful)
                                {

                                    Utils.LogException(stateResponse.error, "Brivavan: failed stopping transcoder");
                                    this.ParentProps.ShowError(stateResponse.error);
                                    break;
                                }
                            }
                            else if (transcoderState == State.Stopped)
                            {
                                success = true;
                                this.ParentProps.WriteToDebugView("Brivavan: transcoder stopped");
                                break;
                            }
                            else if (transcoderState == State.NotSuccessful || transcoderState == State.NotFound || transcoderState == State.ApiError || transcoderState == State.OtherError)
                            {
                                break;
                            }
                            // Do not stay here forever
                            if (!waitForStoppedState || BrivavanAuth.breakStopLoop)
                            {
                                break;
                            }
                            do
                            {
                            } while (sw.ElapsedMilliseconds < 5000);
                        } while (transcoderState != State.Stopped);
                    }
                    finally
                    {
                        sw.Stop();
                        BrivavanAuth.breakStopLoop = false;
                        BrivavanAuth.stopLoopStarted = false;
                    }
                }
                else
                {
                    this.ParentProps.WriteToDebugView("Brivavan: can't stop transcoder, long token is empty!");
                }
            }
            catch (Exception ex)
            {
                this.ParentProps.WriteToDebugView("Brivavan: failed starting transcoder, " + ex.Message);
                Utils.LogException(ex, "Brivavan: failed starting transcoder");
            }

            return success;
        }

        internal string GetState()
        {
            return this.GetState(this.AccessToken);
        }

        /// <summary>
        /// Returns the API's state string when the call succeeds. It maps an error response to
        /// NotSuccessful, an HTTP 404 to NotFound, any other web failure to ApiError and any other
        /// exception to OtherError. An empty token skips the call and returns null, which matches
        /// none of the State constants.
        /// </summary>
        internal string GetState(string token)
        {

            ParentProps.WriteToDebugView("Brivavan: getting transcoder state");

            string state = null;

            if (!string.IsNullOrEmpty(token))
            {
                try
                {
                    StateResponse response = Api.GetState(token);
                    if (response.IsSuccessful)
                    {
                        state = response.state;
                    }
                    else
                    {
                        state = State.NotSuccessful;
                    }
                }
                catch (WebException wex)
                {

                    Utils.LogException(wex, "Failed to get state");
                    ParentProps.WriteToDebugView("Brivavan: failed to get state, " + wex.Message);

                    // Only a protocol error with status 404 maps to NotFound. state is still null
                    // at this point, so everything else becomes ApiError below.
                    if (wex.Status == WebExceptionStatus.ProtocolError && (wex.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
                    {
                        state = State.NotFound;
                    }

                    if (state == null)
                    {
                        state = State.ApiError;
                    }
                }
                catch (Exception ex)
                {

                    Utils.LogException(ex, "Failed to get state");
                    ParentProps.WriteToDebugView("Brivavan: failed to get state, " + ex.Message);

                    state = State.OtherError;
                }
            }

            ParentProps.WriteToDebugView("Brivavan: transcoder state = " + state);

            return state;
        }

        /// <summary>
        /// After the base handling, nothing more is done when the transcoder already reports
        /// stopped. Any other result, errors and null included, opens a modal prompt over the main
        /// form, and answering Yes sends one stop request without waiting for the stopped state.
        /// </summary>
        public override void OnAfterStreamStop(StartStreamArgs streamArgs)
        {
            base.OnAfterStreamStop(streamArgs);

            if (this.GetState(this.AccessToken) == State.Stopped)
            {
                return;
            }

            // this is so the form is above the currently open form
            EndBroadcastPrompt f = new EndBroadcastPrompt();
            // The host function must return the main Form; its handle decides whether the prompt
            // is made topmost.
            Form form = (Form) this.ParentProps.Host.CallFunction2("getmainform");
            if (Win32.IsWindowTopMost(form.Handle))
            {
                f.TopMost = true;
            }
            DialogResult r = f.ShowDialog(form);

            if (r == DialogResult.Yes)
            {
                this.StopTranscoder(false);
            }

            // ShowDialog does not dispose the form on close, so it is disposed here unless that
            // already happened.
            if (!f.IsDisposed)
            {
                f.Dispose();
            }

        }

        #region authorize methods

        /// <summary>
        /// True when the token held in memory has at least one non-whitespace character; nothing is
        /// read from the profile here.
        /// </summary>
        internal bool HasSavedAuthentication
        {
            get
            {
                return (this.AccessToken ?? string.Empty).Trim().Length > 0;
            }
        }

        /// <summary>
        /// Shows the authorize-required message and returns false when no token is held.
        /// </summary>
        internal bool CheckAuthorizationState()
        {
            if (!this.HasSavedAuthentication)
            {
                this.ParentProps.ShowError(StringKey.msgAuthorizeRequired);
                return false;
            }
            return true;
        }

        /// <summary>
        /// With a token, only clears it in memory. Without one, runs the port 443 check with true
        /// and opens the auth popup only when that passes. Neither branch persists the result;
        /// SaveProfileData does that.
        /// </summary>
        internal void ToggleAuthentication()
        {
            if (this.HasSavedAuthentication)
            {
                // deauthorize
                this.Deauthorize();
            }
            else
            {
            	// authorize
				if (ParentProps.CheckPort443Internal(true))
				{
	                this.RefreshAuthentication();
	            }
            }
        }

        public void Deauthorize()
        {
            this.accessToken = null;
        }

        internal void SaveProfileData()
        {
            // Persists the in-memory token under the current profile id only. After Deauthorize it
            // stores null, and the old-id entry is left as is.
            this.ParentProps.SetProfileData(this.ProfileId, "access_token", this.AccessToken);
        }

        /// <summary>
        /// Opens the auth popup, whose callback receives the short token, repeats the port check
        /// with false and exchanges the token. The callback writes the local accessToken captured
        /// by the delegate. An OK result copies that value through the trimming setter, and any
        /// other result clears the token.
        /// </summary>
        private void RefreshAuthentication()
        {
            string accessToken = null;

            using (AuthPopup authpopup = new AuthPopup(ParentProps, delegate(string shortToken)
            {
                // check port
                if (ParentProps.CheckPort443Internal(false))
                {
                    return this.CheckedAuthenticate(shortToken, out accessToken);
                }
                else
                {
                    // Message for a failed port check; {0} is the service name and {1} is a line
                    // break, used twice.
                    this.ParentProps.ShowError(string.Format(
                        "XSplit Broadcaster has detected that port TCP/443 is blocked. Authenticating to {0} requires unblocking of port TCP/443. Please click [here](http://help.example/how-to-unblock-port-443) to learn more.{1}{1}"+
                        "If you are unable to open port TCP/443 you may still be able to stream using 'CustomRTMP' and stream key.", 
                        BrivavanProps.ServiceName, Environment.NewLine));
                    return false;
                }
            }))
            {
                // The popup is made topmost when the parent window is topmost or the main window
                // is kept on top, so it is not hidden behind it.
                if (Win32.IsWindowTopMost(this.ParentProps.Handle) || StaticClass.KeepMainWindowAlwaysOnTop)
                {
                    authpopup.TopMost = true;
                }
                DialogResult r = authpopup.ShowDialog(this.ParentProps);
                if (r == DialogResult.OK)
                {
                    // set fields
                    this.AccessToken = accessToken;
                    return;
                }

                this.Deauthorize();
            }
        }

        /// <summary>
        /// Turns a WebException that escapes TryAuthenticate into false, with accessToken left
        /// null.
        /// </summary>
        private bool CheckedAuthenticate(string shortToken, out string accessToken)
        {
            accessToken = null;
            try
            {
                return this.TryAuthenticate(shortToken, out accessToken);
            }
            catch (System.Net.WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// Exchanges the short token for an access token. Returns true and sets accessToken only
        /// when the call did not throw and the response has no error. Every failure except an empty
        /// short token shows an error to the user before returning false.
        /// </summary>
        private bool TryAuthenticate(string shortToken, out string accessToken)
        {
            accessToken = null;

            bool success = false;

            if (!string.IsNullOrEmpty(shortToken))
            {
                string errorMessage = null;
                AccessTokenResponse response = null;
                try
                {
                    response = Api.GetAccessToken(shortToken);
                    success = true;
                }
                catch (HttpParseException hpex)
                {
                    // A response that cannot be parsed gets the same message as a 404.
                    Utils.LogException(hpex, "Failed to get long token");
                    ParentProps.WriteToDebugView("Brivavan: failed to get long token, " + hpex.Message);
                    errorMessage = ParentProps.GetLocalizedText(StringKey.msgGetAccessTokenError404);
                    ParentProps.ShowError(errorMessage);
                }
                catch (WebException wex)
                {
                    Utils.LogException(wex, "Failed to get long token");
                    ParentProps.WriteToDebugView("Brivavan: failed to get long token, " + wex.Message);

                    if (wex.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse httpWebResponse = wex.Response as HttpWebResponse;
                        if (httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                        {
                            errorMessage = ParentProps.GetLocalizedText(StringKey.msgGetAccessTokenError404);
                        }
                        else if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // For a 401 the body is read and appended after a blank line: from
                            // JSON only its error field, otherwise the raw text. For example, a
                            // JSON body whose error is expired yields the 401 message, two line
                            // breaks, then expired.
                            errorMessage = ParentProps.GetLocalizedText(StringKey.msgGetAccessTokenError401);

                            string plainResponse = null;
                            using (Stream httpResponseStream = httpWebResponse.GetResponseStream())
                            using (StreamReader streamReader = new StreamReader(httpResponseStream))
                            {
                                plainResponse = streamReader.ReadToEnd();
                            }
                            if (!String.IsNullOrEmpty(plainResponse))
                            {
                                if (plainResponse.IsJson())
                                {
                                    AccessTokenResponse accessTokenResponse = Utils.FromJson<AccessTokenResponse>(plainResponse);
                                    errorMessage = errorMessage + "\r\n\r\n" + accessTokenResponse.error;
                                }
                                else
                                {
                                    errorMessage = errorMessage + "\r\n\r\n" + plainResponse;
                                }
                            }
                        }
                    }

                    // Protocol errors other than 404 and 401, and non-protocol web failures, fall
                    // back to the generic API message.
                    if (errorMessage == null)
                    {
                        errorMessage = ParentProps.GetLocalizedText(StringKey.msgAPIError);
                    }

                    ParentProps.ShowError(errorMessage);
                }
                catch (Exception ex)
                {
                    Utils.LogException(ex, "Failed to get long token");
                    ParentProps.WriteToDebugView("Brivavan: failed to get long token, " + ex.Message);

                    ParentProps.ShowError(ParentProps.GetLocalizedText(StringKey.msgAPIError));
                }

                if (success)
                {
                    if (!response.IsSuccessful)
                    {
                        ParentProps.ShowError(ParentProps.GetLocalizedText(StringKey.msgAPIError));
                        success = false;
                    }
                    else
                    {
                        // Returned unchanged; trimming happens when RefreshAuthentication assigns
                        // it through the AccessToken setter.
                        accessToken = response.access_token;
                    }
                }
            }
            else
            {
                ParentProps.WriteToDebugView("Brivavan: can't get long token, short token is empty!");
            }

            return success;
        }

        #endregion authorize methods

        #region helper methods

        /// <summary>
        /// Runs before the base stop handling. If StartTranscoder is still polling, it asks that
        /// loop to end and sends one stop request without waiting. Because the flags are static,
        /// this also reaches a loop running in another instance.
        /// </summary>
        public override void OnBeforeStreamStop(StartStreamArgs streamArgs)
        {
            if (BrivavanAuth.startLoopStarted)
            {
                breakStartLoop = true;
                this.StopTranscoder(false);
            }

            base.OnBeforeStreamStop(streamArgs);
        }
        #endregion helper methods

        #region static methods

        internal static long DnsEntryPropagationWaitTime
        {
            // Read once through StaticClass.CheckConfig with a default of 30000 and cached for the
            // life of the process. GetRtmp compares it with ElapsedMilliseconds, so it is in
            // milliseconds.
            get { return (dnsEntryPropagationWaitTime != null ? dnsEntryPropagationWaitTime : (dnsEntryPropagationWaitTime = StaticClass.CheckConfig<long>("WOWZADNSENTRYPROPAGATIONWAITTIME", "wowzadnsentrypropagationwaittime", 30000))).Value; }
        }

        internal static bool StopTranscoderOnDnsError
        {
            // Cached the same way. The default false leaves the transcoder running after a DNS
            // failure.
            get { return (stopTranscoderOnDnsError != null ? stopTranscoderOnDnsError : (stopTranscoderOnDnsError = StaticClass.CheckConfig<bool>("WOWZASTOPTRANSCODERONDNSERROR", "wowzastoptranscoderondnserror", false))).Value; }
        }
        #endregion static methods

        #endregion methods
        /// <summary>
        /// Transcoder id copied in by AuthenticateUser; null until then.
        /// </summary>
        public String ChannelId { get; set; }
    }
}
