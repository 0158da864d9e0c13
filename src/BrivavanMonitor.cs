/*
 * Tells the streaming host whether a running stream should be stopped, judged from the transcoder
 * state that the parent's BrivavanAuth fetches.
 */
using System.Xml.Serialization;

using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;

namespace Brivavan
{
    internal class BrivavanMonitor : StreamMonitor
    {
        #region fields

        private BrivavanProps _parent;
        private BrivavanAuth _auth;

        #endregion fields

        #region properties

        public override bool SupportViewerCount
        {
            get
            {
                return false;
            }
        }

        #endregion properties

        #region constructors

        public BrivavanMonitor()
            : base()
        {
        }

        public BrivavanMonitor(BrivavanProps parent)
            : this()
        {
            _parent = parent;
            _auth = parent.auth;
        }

        #endregion constructors

        #region methods

        public override void CheckStreamStatus(out bool stopStream)
        {
            base.CheckStreamStatus(out stopStream);

            // Each check makes one state request. The value from the base class is replaced, so
            // stopStream is true only for not-found or stopped. API errors, an empty token and
            // every other state keep the stream running.
            string state = _auth.GetState();
            stopStream = (state == State.NotFound || state == State.Stopped);
        }

        #endregion methods

    }
}
