/*
 * Shapes of the transcoder JSON reply: a Transcoder record filled by field name, plus an error
 * string whose emptiness alone decides IsSuccessful.
 */
namespace Brivavan
{
    public class TranscoderResponse
    {
        public Transcoder transcoder;
        public string error;

        public bool IsSuccessful
        {
            get
            {
                return string.IsNullOrEmpty(this.error);
            }
        }

        public string ErrorMessage
        {
            get
            {
                if (this.IsSuccessful)
                {
                    return null;
                }
                else
                {
                    return this.error;
                }
            }
        }
    }

    /// <summary>
    /// Connection and publish details for one transcoder. Field names match the JSON keys, and
    /// fields absent from the reply keep their defaults, null or 0.
    /// </summary>
    public class Transcoder
    {
        public string id;
        public string name;
        public int aspect_ratio_width;
        public int aspect_ratio_height;
        public string protocol;
        public string domain_name;
        public int port;
        public string stream_name;
        public string application_name;
        public string publish_username;
        public string publish_password;
        public string state;
    }
}
