namespace Structure
{
	/// <summary>
	/// Schnittstelle für die Anbindung von Funktionen anderer Produkte (Office-Tools)
	/// </summary>
	public interface ITool
	{
		void SetManufName(string name);
		void SetManufLogo(byte[] content);
		void LoadContent(string sideBarIdentifier, System.ComponentModel.CancelEventArgs e);
	}
}
