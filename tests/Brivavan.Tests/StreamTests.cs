/*
 * Tests go live, monitor and stop through BrivavanProps.StreamAuth and the stream monitor, calling
 * the hooks in the host's order: GetRtmp, then CheckStreamStatus, then OnBeforeStreamStop and
 * OnAfterStreamStop. Alongside the add-in, the Api class starts, stops and reads the same
 * transcoder, so a test can put it in a known state and check what the add-in did to it.
 * TestService.Restart between steps makes the service forget tokens or expect another key. This
 * produces an unknown transcoder or a refused request.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using TranscodingService;
using Xunit;

namespace Brivavan.Tests
{
	/// <summary>Going live, monitoring and stopping, through the add-in's classes as the host joins them.</summary>
	public class StreamTests
	{
		/// <summary>Starts the code's transcoder through the service's API and waits until it runs.</summary>
		private static string StartedTranscoder(string code)
		{
			string token = Api.GetAccessToken(code).access_token;
			Api.StartTranscoder(token);
			// The extra 200 ms past Server.StartUpTime lets the transcoder move past Starting
			// before the test goes on.
			Thread.Sleep(Server.StartUpTime + TimeSpan.FromMilliseconds(200));
			return token;
		}

		private static bool StopStream(IStreamStat monitor)
		{
			bool stopStream;
			// True in the out parameter tells the host to end the stream.
			monitor.CheckStreamStatus(out stopStream);
			return stopStream;
		}

		/// <summary>Stops the stream as the host does, answering the prompt with button if it opens; true if it opened.</summary>
		private static bool StopAnswering(BrivavanProps props, StartStreamArgs args, string button)
		{
			bool prompted = false;
			// The timer is registered before the stop hooks so it can answer a prompt inside its
			// modal loop. Disposing it means a prompt that never opens leaves no timer running
			// into later tests.
			using (Ui.WhenOpen<EndBroadcastPrompt>(prompt =>
			{
				prompted = true;
				Ui.Click(prompt, button);
			}))
			{
				props.StreamAuth.OnBeforeStreamStop(args);
				props.StreamAuth.OnAfterStreamStop(args);
			}
			return prompted;
		}

		[Fact]
		public void GoingLiveStartsTheTranscoderAndHandsItsIngestToTheStream()
		{
			// A new service, so no transcoder state from earlier tests carries over and GetRtmp
			// has to start the transcoder itself.
			TestService.Restart();
			Channel channel = Ui.SavedChannel("LOCAL-1234");
			using (BrivavanProps props = new BrivavanProps { Channel = channel })
			{
				Assert.True(props.StreamAuth.GetRtmp(new StartStreamArgs(channel)));
				Assert.Equal(State.Started, props.auth.GetState());
				Assert.Equal("rtmp://localhost:1935/app-local", channel.RtmpUrl);
				Assert.Equal("stream-local", channel.StreamName);
				Assert.Equal("publisher", channel.RtmpConfig["rtmp_user"]);
				Assert.Equal("publish-secret", channel.RtmpConfig["rtmp_pwd"]);
			}
		}

		[Fact]
		public void GoingLiveFailsWithAMessageWhenTheIngestHostDoesNotResolveOrTheTokenIsUnknown()
		{
			Channel unresolved = Ui.SavedChannel("UNRESOLVED-5678");
			// Starting the transcoder first means GetRtmp gets as far as looking up its ingest
			// host.
			StartedTranscoder("UNRESOLVED-5678");
			StartStreamArgs args = new StartStreamArgs(unresolved);
			using (BrivavanProps props = new BrivavanProps { Channel = unresolved })
			{
				Stopwatch wait = Stopwatch.StartNew();
				// TestService sets the wait to 2000 ms, so this call lasts about 2 s instead of
				// the 30 s default.
				Assert.False(props.StreamAuth.GetRtmp(args));
				// The host is looked up again and again until the wait for it is over.
				Assert.True(wait.ElapsedMilliseconds >= BrivavanAuth.DnsEntryPropagationWaitTime);
			}
			ShowMessageException error = Assert.IsType<ShowMessageException>(args.Exception);
			Assert.Equal("The transcoder has started, but its ingest host could not be found. Please try again in a moment.", error.Message);
			Assert.False(error.EditChannel);

			Channel forgotten = Ui.SavedChannel("LOCAL-1234");
			// Restarting after the save makes the service forget the saved token, which GetRtmp
			// then reports as a missing transcoder.
			TestService.Restart();
			args = new StartStreamArgs(forgotten);
			using (BrivavanProps props = new BrivavanProps { Channel = forgotten })
			{
				Assert.False(props.StreamAuth.GetRtmp(args));
			}
			Assert.Equal("The transcoder could not be found. Please authorize it again.", args.Exception.Message);
		}

		[Fact]
		public void MonitorEndsTheStreamOnceTheTranscoderIsStoppedOrGoneButNotOnAnApiError()
		{
			Channel channel = Ui.SavedChannel("LOCAL-1234");
			string token = StartedTranscoder("LOCAL-1234");
			using (BrivavanProps props = new BrivavanProps { Channel = channel })
			{
				Assert.True(props.StreamAuth.GetRtmp(new StartStreamArgs(channel)));
				IStreamStat monitor = props.CreateStreamMonitor(channel.Name);
				// The transcoder is running, so the stream goes on.
				Assert.False(StopStream(monitor));
				Api.StopTranscoder(token);
				Assert.True(StopStream(monitor));
				// With the wrong key every API call fails, and the monitor keeps the stream going
				// rather than ending it.
				TestService.Restart("another-key");
				Assert.False(StopStream(monitor));
				// With the default key back, the new service no longer knows the token, so the
				// transcoder counts as gone.
				TestService.Restart();
				Assert.True(StopStream(monitor));
			}
		}

		[Fact]
		public void AfterTheStreamThePromptStopsTheRunningTranscoderOnYesOnly()
		{
			Channel channel = Ui.SavedChannel("LOCAL-1234");
			string token = StartedTranscoder("LOCAL-1234");
			using (Form main = new Form())
			using (BrivavanProps props = new BrivavanProps { Channel = channel })
			{
				main.Show();
				// A shown form is set as the host's main form before any prompt opens.
				Host.MainForm = main;
				StartStreamArgs args = new StartStreamArgs(channel);
				Assert.True(props.StreamAuth.GetRtmp(args));

				// No leaves the transcoder Started and Yes stops it. On the third stop the
				// transcoder is already stopped, so no prompt opens.
				Assert.True(StopAnswering(props, args, "btnNo"));
				Assert.Equal(State.Started, Api.GetState(token).state);
				Assert.True(StopAnswering(props, args, "btnYes"));
				Assert.Equal(State.Stopped, Api.GetState(token).state);
				Assert.False(StopAnswering(props, args, "btnYes"));
			}
		}

		[Fact]
		public void StoppingWhileGoingLiveEndsTheWaitForTheTranscoder()
		{
			TestService.Restart();
			Channel channel = Ui.SavedChannel("LOCAL-1234");
			string token = Api.GetAccessToken("LOCAL-1234").access_token;
			using (BrivavanProps props = new BrivavanProps { Channel = channel })
			{
				StartStreamArgs args = new StartStreamArgs(channel);
				bool live = true;
				// GetRtmp blocks while it waits for the transcoder, so it runs on its own thread.
				// Setting live to true first means the later false can only come from GetRtmp's
				// result.
				Thread goingLive = new Thread(() => live = props.StreamAuth.GetRtmp(args));
				goingLive.Start();
				Assert.True(SpinWait.SpinUntil(() => Api.GetState(token).state == State.Starting, TimeSpan.FromSeconds(10)));

				// The stop hook runs on the test thread while the other thread is still waiting
				// for the state to leave Starting. It must end that wait and set args.Cancel.
				props.StreamAuth.OnBeforeStreamStop(args);
				Assert.True(goingLive.Join(TimeSpan.FromSeconds(10)));
				Assert.False(live);
				Assert.True(args.Cancel);
			}
		}
	}
}
