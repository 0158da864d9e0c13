// Stand-in for the broadcaster's add-in framework: the channel an output streams to, the
// authorization an add-in hands the host for going live, and the monitor the host polls while
// live. The streaming engine that reads them is not rebuilt.
using System;
using System.Collections.Generic;

namespace SplitMediaLabs.StreamingSdk
{
	/// <summary>One output: where the streaming engine publishes, and how the host lists it.</summary>
	public class Channel
	{
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public string RtmpUrl { get; set; }
		public string StreamName { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }

		/// <summary>Extra RTMP settings, kept for the streaming engine to read.</summary>
		public IDictionary<string, string> RtmpConfig { get; } = new Dictionary<string, string>();

		public void SetRtmpConfig(string key, string value)
		{
			RtmpConfig[key] = value;
		}
	}

	/// <summary>What the host hands an add-in when it goes live, and what the add-in hands back.</summary>
	public class StartStreamArgs
	{
		public StartStreamArgs(Channel channel)
		{
			Channel = channel;
		}

		public Channel Channel { get; private set; }
		public bool SkipPostStartStreamPortCheck { get; set; }
		public bool Cancel { get; set; }
		public Exception Exception { get; set; }
	}

	public interface IStreamStat
	{
		bool SupportViewerCount { get; }
		void CheckStreamStatus(out bool stopStream);
	}

	/// <summary>Polled by the host while live; a true stopStream ends the stream.</summary>
	public class StreamMonitor : IStreamStat
	{
		public virtual bool SupportViewerCount
		{
			get { return false; }
		}

		public virtual void CheckStreamStatus(out bool stopStream)
		{
			stopStream = false;
		}
	}
}

namespace SplitMediaLabs.Xsplit.AddinFramework
{
	using SplitMediaLabs.StreamingSdk;

	/// <summary>An add-in's authorization for its channel; the base publishes the channel as it is.</summary>
	public class StreamAuth
	{
		public Channel Channel { get; set; }

		public virtual string ApiDomain
		{
			get { return null; }
		}

		public virtual bool CheckRtmp()
		{
			string rtmpUrl, streamName;
			return GetRtmp(out rtmpUrl, out streamName);
		}

		public virtual bool GetRtmp(out string rtmpUrl, out string streamName)
		{
			rtmpUrl = Channel.RtmpUrl;
			streamName = Channel.StreamName;
			return !string.IsNullOrEmpty(rtmpUrl) && !string.IsNullOrEmpty(streamName);
		}

		public virtual bool GetRtmp(StartStreamArgs streamArgs)
		{
			string rtmpUrl, streamName;
			return GetRtmp(out rtmpUrl, out streamName);
		}

		public virtual void OnBeforeStreamStop(StartStreamArgs streamArgs)
		{
		}

		public virtual void OnAfterStreamStop(StartStreamArgs streamArgs)
		{
		}
	}

	/// <summary>An error for the host to show the user; EditChannel asks it to reopen the channel's properties.</summary>
	public class ShowMessageException : Exception
	{
		public ShowMessageException(string message) : base(message)
		{
		}

		public ShowMessageException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public bool EditChannel { get; set; } = true;
	}
}
