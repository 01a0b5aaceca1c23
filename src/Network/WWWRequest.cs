/*
 * Performs one asynchronous HTTP POST whose form body is "json=" followed by the given text, and
 * exposes its completion flag, error message and response text as properties for polling. The
 * constructor opens the request stream; OnRequestStream writes the body and then asks for the
 * response; OnResponse reads the whole reply into text. An exception at any step stores its
 * message and marks the request done, so isDone becomes true on both success and failure.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using JsonFx.Json;

namespace Network {
    public class WWWRequest : IDisposable {
        #region field
        private HttpWebRequest request_ = null;
        private bool is_done_ = false;
        private string error_ = string.Empty;
        private string url_ = string.Empty;
        private string input_buffer_ = string.Empty;
        private string output_buffer_ = string.Empty;
        #endregion

        #region constructor
        /// <summary>
        /// Only starts the work; isDone stays false until a callback, or a failure here, sets it.
        /// </summary>
        public WWWRequest(string url, string buffer) {
            try {
                this.url_ = url;
                this.request_ = HttpWebRequest.Create(url_) as HttpWebRequest;
                this.request_.ContentType = "application/x-www-form-urlencoded";
                this.request_.Method = "POST";
                // The JSON is sent as the form field json; for a buffer of {"a":1} the body is
                // json={"a":1}.
                this.input_buffer_ = string.Format("json={0}", buffer);
                this.request_.BeginGetRequestStream(new AsyncCallback(this.OnRequestStream), this);
            } catch (Exception e) {
                this.error_ = e.Message;
                this.is_done_ = true;
            }
        }
        #endregion

        #region deconstructor
        ~WWWRequest() {
        }
        #endregion

        #region property
        public bool isDone {
            get { return is_done_; }
        }
        public string error {
            get { return error_; }
        }
        public string url {
            get { return url_; }
        }
        public string text {
            get { return output_buffer_; }
        }
        public bool isDispose {
            get { return (null == request_); }
        }
        #endregion

        #region private
        private void OnRequestStream(IAsyncResult async_result) {
            WWWRequest state = (WWWRequest)async_result.AsyncState;
            try {
                using (Stream response = state.request_.EndGetRequestStream(async_result)) {
                    // The body is encoded as UTF-8 before it is written.
                    byte[] buf = System.Text.Encoding.UTF8.GetBytes(this.input_buffer_);
                    response.Write(buf, 0, buf.Length);
                }
                // The response is requested only after the using block has closed the request
                // stream.
                state.request_.BeginGetResponse(new AsyncCallback(this.OnResponse), state);
            } catch (Exception e) {
                this.error_ = e.Message;
                state.is_done_ = true;
            }
        }

        private void OnResponse(IAsyncResult async_result) {
            WWWRequest state = (WWWRequest)async_result.AsyncState;
            try {
                using (HttpWebResponse response = (HttpWebResponse)state.request_.EndGetResponse(async_result)) {
                    using (Stream stream = response.GetResponseStream()) {
                        using (StreamReader reader = new StreamReader(stream)) {
                            this.output_buffer_ = reader.ReadToEnd();
                        }
                    }
                }
                // Set after the text is stored, so text is complete by the time isDone reads true.
                state.is_done_ = true;
            } catch (Exception e) {
                this.error_ = e.Message;
                state.is_done_ = true;
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Clears every field; afterwards isDispose reads true and isDone reads false.
        /// </summary>
        public void Dispose() {
            this.request_ = null;
            this.is_done_ = false;
            this.error_ = string.Empty;
            this.url_ = string.Empty;
            this.input_buffer_ = string.Empty;
            this.output_buffer_ = string.Empty;
        }
        #endregion
    }
}
