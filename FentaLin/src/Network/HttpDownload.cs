/*
 * Downloads a URL into memory asynchronously; callers poll IsBusy and IsError, then read Stream
 * and HttpWebResponse. Start resets state through Init, and BeginGetResponse hands off to
 * ResponseCallback. ResponseCallback starts a chain of 16 KB reads, where each ReadCallback
 * appends to mStream and issues the next read, until a zero-byte read calls Success. Callbacks run
 * on thread-pool threads, and any exception there ends in Error.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

using FentaLin.Util;

namespace FentaLin.Network
{
	public class HttpDownload : IDisposable
	{
		private MemoryStream mStream;
		private byte[] mBuffer;
		private HttpWebRequest mHttpWebRequest;
		private HttpWebResponse mHttpWebResponse;
		private Stream mResponseStream;
		private bool mBusy;
		private bool mError;
		public MemoryStream Stream {
			get {
				return mStream;
			}
		}
		public HttpWebResponse HttpWebResponse {
			get {
				return mHttpWebResponse;
			}
		}
		public bool IsBusy {
			get {
				return mBusy;
			}
		}
		public bool IsError {
			get {
				return mError;
			}
		}
		
		public void Dispose()
		{
			if (mStream != null) {
				mStream.Close();
				mStream.Dispose();
				mStream = null;
			}

			mBuffer = null;

			if (mHttpWebResponse != null) {
				mHttpWebResponse.Close();
				mHttpWebResponse = null;
			}
		}
		
		public void Start(string url)
		{
			// Calling Start again disposes the previous stream and response through Init, and the
			// callbacks of the previous request are dropped.
			Debug.Log("FentaLin.Network.HttpDownload.Start: Url=" + url);
			
			// 初期化
			Init();
			// 非同期I/Oを実行
			mHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			// The request itself is the async state, so the callbacks can recognise and ignore
			// results from a request that a later Start has replaced.
			var async = mHttpWebRequest.BeginGetResponse(ResponseCallback, mHttpWebRequest);
			// Waits once, for up to 30 s, for the response headers only; the body reads that
			// follow have no timeout.
			ThreadPool.RegisterWaitForSingleObject(async.AsyncWaitHandle, TimeoutCallback, mHttpWebRequest, 30 * 1000, true);
		}
		
		public void Abort()
		{
			Debug.Log("FentaLin.Network.HttpDownload.Abort: Abort");
			mHttpWebRequest.Abort();
		}
		
		private void Init()
		{
			Dispose();
			
			mStream = new MemoryStream();
			mBuffer = new byte[1024 * 16];
			mHttpWebRequest = null;
			mHttpWebResponse = null;
			mResponseStream = null;
			// mBusy stays true until Success or Error runs on a callback thread.
			mBusy = true;
			mError = false;
		}
		
		private void Success()
		{
			// Only the read chain needs the buffer, so it is released on either outcome.
			mBuffer = null;
			mBusy = false;
			mError = false;
		}
		
		private void Error()
		{
			mBuffer = null;
			mBusy = false;
			mError = true;
		}
		
		private void ResponseCallback(IAsyncResult ar)
		{
			if (ar.AsyncState != mHttpWebRequest) {
				return;
			}
			try {
				mHttpWebResponse = (HttpWebResponse)mHttpWebRequest.EndGetResponse(ar);
				var stream = mResponseStream = mHttpWebResponse.GetResponseStream();
				stream.BeginRead(mBuffer, 0, mBuffer.Length, ReadCallback, stream);
				Debug.Log("FentaLin.Network.HttpDownload.ResponseCallback: Success StatusCode=" + mHttpWebResponse.StatusCode);
			} catch (WebException e) {
				Debug.Log("FentaLin.Network.HttpDownload.ResponseCallback: WebException\n" + e.ToString());
				WebException(e);
				Error();
			} catch (Exception e) {
				Debug.Log("FentaLin.Network.HttpDownload.ResponseCallback: Exception\n" + e.ToString());
				Error();
			}
		}
		
		private void ReadCallback(IAsyncResult ar)
		{
			// Reads from the stream of an earlier request are ignored.
			if (ar.AsyncState != mResponseStream) {
				return;
			}
			try {
				var stream = (Stream)ar.AsyncState;
				var size = stream.EndRead(ar);
				
				// EndRead returns 0 only at the end of the body, which serves as the success
				// signal.
				if (0 < size) {
					// ダウンロード中
					mStream.Write(mBuffer, 0, size);
					// 受信バッファを設定
					stream.BeginRead(mBuffer, 0, mBuffer.Length, ReadCallback, stream);
				} else {
					// 正常終了
					Debug.Log("FentaLin.Network.HttpDownload.ReadCallback: Success Size=" + mStream.Length);
					Success();
				}
			} catch (WebException e) {
				Debug.Log("FentaLin.Network.HttpDownload.ReadCallback: WebException\n" + e.ToString());
				WebException(e);
				Error();
			} catch (Exception e) {
				Debug.Log("FentaLin.Network.HttpDownload.ReadCallback: Exception\n" + e.ToString());
				Error();
			}
		}
		
		private void TimeoutCallback(Object  state, bool timedOut)
		{
			// タイムアウトの場合実行
			if (timedOut) {
				var request = state as HttpWebRequest;
				if (request != null) {
					// Aborting makes the pending EndGetResponse throw a WebException, so
					// ResponseCallback ends in Error.
					request.Abort();
				}
			}
		}
		
		private void WebException(WebException e)
		{
			// レスポンスがある場合
			if (e.Status == WebExceptionStatus.ProtocolError) {
				mHttpWebResponse = (HttpWebResponse)e.Response;
			}
			
			switch (e.Status) {
			case WebExceptionStatus.ConnectFailure:
				break;
			case WebExceptionStatus.RequestCanceled:
				break;
			}
		}
	}
}
