using System;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using System.ComponentModel;

namespace Structure
{
	/// <summary>
	/// A helper class for downloading something from the internet, using a proxy server or
	/// using a username and password.
	/// </summary>
	public class NetHelper
	{
		/// <summary>The DownloadFileCompleted event</summary>
		public event AsyncCompletedEventHandler DownloadFileCompleted;


		/// <summary>
		/// The web client all the downloading is done with.
		/// </summary>
		private WebClient WC;

		/// <summary>
		/// Member variable for the event DownloadDataCompleted
		/// </summary>
		public event DownloadDataCompletedEventHandler DownloadDataCompleted;

		#region member

		/// <summary>
		/// Constructor
		/// </summary>
		public NetHelper()
		{
			WC = new WebClient();

			//register the client to the needed events
			WC.DownloadFileCompleted += new AsyncCompletedEventHandler(WC_DownloadFileCompleted);
			WC.DownloadDataCompleted += new DownloadDataCompletedEventHandler(WC_DownloadDataCompleted);
		}

		/// <summary>
		/// Gets or sets the username used for authentication.
		/// </summary>
		public string UserName
		{
			get { return this.m_UserName; }
			set { this.m_UserName = value; }
		}

		/// <summary>
		/// Gets or sets the password used for authentication.
		/// </summary>
		public string Password
		{
			get { return this.m_Password; }
			set { this.m_Password = value; }
		}

		/// <summary>
		/// Gets or sets the adress of the proxy.
		/// </summary>
		public string ProxyAdress
		{
			get { return this.m_ProxyAdress; }
			set { this.m_ProxyAdress = value; }
		}

		/// <summary>
		/// Gets or sets the username used for porxy authentication.
		/// </summary>
		public string ProxyUserName
		{
			get { return this.m_ProxyUserName; }
			set { this.m_ProxyUserName = value; }
		}

		/// <summary>
		/// Gets or sets the port of the proxy.
		/// </summary>
		public int ProxyPort
		{
			get { return this.m_ProxyPort; }
			set { this.m_ProxyPort = value; }
		}

		/// <summary>
		/// Gets or sets the password used for proxy authentication.
		/// </summary>
		/// <value>The proxy password.</value>
		public string ProxyPassword
		{
			get { return this.m_ProxyPassword; }
			set { this.m_ProxyPassword = value; }
		}

		/// <summary>
		/// Gets or sets the domain used for authentication against the proxy.
		/// </summary>
		public string ProxyUserDomain
		{
			get { return this.m_ProxyUserDomain; }
			set { this.m_ProxyUserDomain = value; }
		}

		/// <summary>
		/// The adress of the proxy
		/// </summary>
		private string m_ProxyAdress = string.Empty;

		/// <summary>
		/// The username for the proxy
		/// </summary>
		private string m_ProxyUserName = string.Empty;

		/// <summary>
		/// The port of the proxy
		/// </summary>
		private int m_ProxyPort = 8080;

		/// <summary>
		/// The password for the proxy
		/// </summary>
		private string m_ProxyPassword = string.Empty;

		/// <summary>
		/// The domain of the proxy
		/// </summary>
		private string m_ProxyUserDomain = string.Empty;

		/// <summary>
		/// The username for the WebClient
		/// </summary>
		private string m_UserName = string.Empty;

		/// <summary>
		/// The password for the WebClient
		/// </summary>
		private string m_Password = string.Empty;

		/// <summary>
		/// Gets or sets the Proxy
		/// </summary>
		public IWebProxy Proxy
		{
			get { return this.WC.Proxy; }
			set { this.WC.Proxy = value; }
		}

		#endregion

		#region functions

		/// <summary>
		/// Downloads a file asynchronously
		/// </summary>
		/// <param name="url">The url of the .</param>
		/// <param name="fileName">The fully qualified name of the file to create.</param>
		public void DownloadAsync(string url, string fileName)
		{
			if (!(string.IsNullOrEmpty(this.m_ProxyAdress)))
			{
				WebProxy wp = new WebProxy(this.ProxyAdress, this.ProxyPort);
				wp.Credentials = new NetworkCredential(this.ProxyUserName, this.ProxyPassword, this.ProxyUserDomain);
				
				WC.Proxy = wp;
			}

			if (!(string.IsNullOrEmpty(this.m_UserName)))
			{
				WC.Credentials = new NetworkCredential(this.m_UserName, this.m_Password);
			}

			Uri u = new Uri(url);
			
			WC.DownloadFileAsync(u, fileName);
		}

		/// <summary>
		/// Downloads a file with the content asynchronously
		/// </summary>
		/// <param name="url">The url</param>
		public void DownloadStreamAsync(string url)
		{
            if (!(string.IsNullOrEmpty(this.m_ProxyAdress)))
            {
                WebProxy wp = new WebProxy(this.ProxyAdress, this.ProxyPort);
                wp.Credentials = new NetworkCredential(this.ProxyUserName, this.ProxyPassword, this.ProxyUserDomain);

                WC.Proxy = wp;
            }

            if (!(string.IsNullOrEmpty(this.m_UserName)))
            {
                WC.Credentials = new NetworkCredential(this.m_UserName, this.m_Password);
            }

            Uri u = new Uri(url);

            WC.DownloadDataAsync(u);
		}

		/// <summary>
		/// Is called when the DownloadFileComplete event is risen
		/// </summary>
		/// <param name="sender">The object fireing the event</param>
		/// <param name="e">The event data</param>
		private void WC_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			if (DownloadDataCompleted != null)
			{
				DownloadDataCompleted(this, e);
			}
		}

		/// <summary>
		/// Is called when the DownloadFileComplete event is risen
		/// </summary>
		/// <param name="sender">The object fireing the event</param>
		/// <param name="e">The event data</param>
		private void WC_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (DownloadFileCompleted != null)
			{
				DownloadFileCompleted(this, e);
			}
		}

		/// <summary>
		/// Stop an asynchronous download
		/// </summary>
		public void CancelDownloadAsync()
		{
			WC.CancelAsync();
		}
		#endregion
	}
}
