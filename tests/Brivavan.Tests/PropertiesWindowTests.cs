/*
 * Tests drive the properties window through the Ui helpers: they open it on a new or saved
 * Channel, then read and click its controls by name. The authorization popup, the encoder settings
 * and the message boxes are all modal, so each action on them is registered with WhenOpen or
 * MessageBoxes before the click that opens them, and it then runs inside that modal loop. Tests
 * that reach the service call TestService.Start first. Parallel runs are turned off, so every test
 * shares the one service port and runs on one thread.
 */
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using Xunit;

// Windows Forms wants one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivavan.Tests
{
	public class PropertiesWindowTests
	{
		private const string ClickAuthorize = "Click Authorize to connect a transcoder";

		[Fact]
		public void NewChannelOpensWithTheTranscoderGroupAskingToAuthorize()
		{
			using (BrivavanProps props = Ui.Open(new Channel()))
			{
				Assert.Equal("Transcoder", Ui.Text(props, "lblTranscoder"));
				Assert.Equal(ClickAuthorize, Ui.Text(props, "txtTranscoder"));
				Assert.Equal("Authorize", Ui.Text(props, "btnAuthorize"));
			}
		}

		[Fact]
		public void AuthorizingWithAConnectionCodeShowsTheTranscoderAndFillsTheChannel()
		{
			TestService.Start();
			Channel channel = new Channel();
			using (BrivavanProps props = Ui.Open(channel))
			{
				// The asserts that follow run while the window is still open, so authorizing alone
				// fills the channel's RTMP fields, without pressing OK.
				Ui.Authorize(props, "LOCAL-1234");
				Assert.Equal("Local transcoder", Ui.Text(props, "txtTranscoder"));
				Assert.Equal("Deauthorize", Ui.Text(props, "btnAuthorize"));
				Assert.Equal("rtmp://localhost:1935/app-local", channel.RtmpUrl);
				Assert.Equal(new[] { "stream-local", "publisher", "publish-secret" }, new[] { channel.StreamName, channel.Username, channel.Password });
			}
		}

		[Fact]
		public void PopupStaysOpenOnEmptyUnknownOrRefusedCodesAndCancelLeavesTheChannelUnauthorized()
		{
			TestService.Start();
			Channel channel = new Channel();
			bool stayedOpen = false;
			using (BrivavanProps props = Ui.Open(channel))
			using (MessageBoxes messages = new MessageBoxes())
			{
				// Everything in this callback runs inside the popup's modal loop, which the click
				// on the Authorize button below starts. That click returns only after btnCancel
				// closes the popup.
				Ui.WhenOpen<AuthPopup>(popup =>
				{
					TextBox code = Ui.Find<TextBox>(popup, "txtShortToken");
					// The code box is still empty here, which gives the first expected message.
					Ui.Click(popup, "btnAuthorize");
					code.Text = "NO-SUCH-CODE";
					Ui.Click(popup, "btnAuthorize");
					// A service expecting another key makes the next request fail with the missing
					// or wrong key message, even though the code is valid.
					TestService.Restart("another-key");
					code.Text = "LOCAL-1234";
					Ui.Click(popup, "btnAuthorize");
					// The default key is restored for later tests. The new service also knows none
					// of the tokens handed out before.
					TestService.Restart();
					// The popup's visibility is read before Cancel closes it.
					stayedOpen = popup.Visible;
					Ui.Click(popup, "btnCancel");
				});
				Ui.Click(props, "btnAuthorize");

				Assert.True(stayedOpen);
				Assert.Equal(new[] {
					"Please enter the connection code of your transcoder.",
					"The connection code is not valid.",
					"The Brivavan service refused the request.\r\n\r\nthe wsc-api-key header is missing or holds the wrong API key" }, messages.Texts);
				Assert.Equal(ClickAuthorize, Ui.Text(props, "txtTranscoder"));
				Assert.Null(channel.StreamName);

				// A popup built directly and disposed twice must not throw on the second Dispose.
				AuthPopup disposedTwice = new AuthPopup(props, code => false);
				disposedTwice.Dispose();
				disposedTwice.Dispose();
			}
		}

		[Fact]
		public void DeauthorizeClearsTheTokenAndAsksToAuthorizeAgain()
		{
			TestService.Start();
			using (BrivavanProps props = Ui.Open(new Channel()))
			{
				Ui.Authorize(props, "LOCAL-1234");
				Ui.Click(props, "btnAuthorize");
				Assert.Null(props.auth.AccessToken);
				Assert.Equal(ClickAuthorize, Ui.Text(props, "txtTranscoder"));
				Assert.Equal("Authorize", Ui.Text(props, "btnAuthorize"));
			}
		}

		[Fact]
		public void SaveIsRefusedUntilAuthorizedThenNamesTheChannelAndKeepsTheToken()
		{
			TestService.Start();
			Channel channel = new Channel();
			using (BrivavanProps props = Ui.Open(channel))
			using (MessageBoxes messages = new MessageBoxes())
			{
				Ui.Click(props, "btnOK");
				Assert.Equal(new[] { "Please authorize a transcoder before saving." }, messages.Texts);
				Assert.NotEqual(DialogResult.OK, props.DialogResult);
				// A refused save also moves focus to the Authorize button.
				Assert.True(Ui.Find<Button>(props, "btnAuthorize").Focused);

				Ui.Authorize(props, "LOCAL-1234");
				Ui.Click(props, "btnOK");
				Assert.Equal(DialogResult.OK, props.DialogResult);
				Assert.Equal("Brivavan - Local transcoder (tc-local)", channel.Name);
				// On OK the token is stored in the profile data under "access_token" for the
				// window's ProfileId.
				Assert.Equal(props.auth.AccessToken, props.GetProfileData<string>(props.ProfileId, "access_token"));
			}
		}

		[Fact]
		public void ReopeningLoadsTheSavedTokenUnlessTheServiceNoLongerKnowsIt()
		{
			// SavedChannel authorizes and saves in a window of its own, so this window loads the
			// token from the saved profile.
			Channel channel = Ui.SavedChannel("LOCAL-1234");
			using (BrivavanProps props = Ui.Open(channel))
			{
				Assert.Equal("Local transcoder", Ui.Text(props, "txtTranscoder"));
				Assert.Equal("Deauthorize", Ui.Text(props, "btnAuthorize"));
			}

			// The service keeps the same port but no longer knows the saved token. Reopening then
			// asks for authorization again without showing any message box.
			TestService.Restart();
			using (MessageBoxes messages = new MessageBoxes())
			using (BrivavanProps props = Ui.Open(channel))
			{
				Assert.Equal(ClickAuthorize, Ui.Text(props, "txtTranscoder"));
				Assert.Empty(messages.Texts);
			}
		}

		[Fact]
		public void EncoderResetSetsBothBuffersFromTheMaxBitrateAndReopeningKeepsAnEditedBuffer()
		{
			using (BrivavanProps props = Ui.Open(new Channel()))
			{
				// The first pass edits the buffer and saves it with OK. The second pass reads the
				// kept value, resets, and records both buffers before cancelling.
				Ui.WhenOpen<VideoEncodingConfig>(vec =>
				{
					vec.numBuffer.Value = 1234;
					Ui.Click(vec, "btnOK");
				});
				Ui.Click(props, "btnConfigure");
				decimal[] buffers = null;
				Ui.WhenOpen<VideoEncodingConfig>(vec =>
				{
					decimal kept = vec.numBuffer.Value;
					Ui.Click(vec, "btnReset");
					buffers = new[] { kept, vec.numBuffer.Value, vec.numBuffer2.Value };
					Ui.Click(vec, "btnCancel");
				});
				Ui.Click(props, "btnConfigure");

				// The max bitrate is 2500, the host's multiplier 2.
				Assert.Equal(new[] { 1234m, 5000m, 5000m }, buffers);
			}
		}
	}
}
