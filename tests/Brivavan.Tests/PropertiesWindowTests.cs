using System.Linq;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using Xunit;

// Windows Forms wants one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brivavan.Tests
{
	public class PropertiesWindowTests
	{
		[Fact]
		public void NewChannelOpensWithTheTranscoderGroupAskingToAuthorize()
		{
			using (BrivavanProps props = new BrivavanProps())
			{
				props.Channel = new Channel();
				props.Show();
				Application.DoEvents();
				Assert.Equal("Transcoder", props.Controls.Find("lblTranscoder", true).Single().Text);
				Assert.Equal("Click Authorize to connect a transcoder", props.Controls.Find("txtTranscoder", true).Single().Text);
				Assert.Equal("Authorize", props.Controls.Find("btnAuthorize", true).Single().Text);
			}
		}
	}
}
