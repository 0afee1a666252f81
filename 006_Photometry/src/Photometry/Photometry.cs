/*
 * Holds the bytes of a photometry file, either read from disk or taken from a caller's array, and
 * renders them as a picture. PictureAsByteArray passes the stored bytes to a LightEmittingObj
 * through ILightEmittingObj7, which loads them and returns image bytes in the requested format and
 * size. GetPictureAsBitmap decodes those bytes into a Bitmap. Content must be loaded before a
 * picture is requested.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using Dial.Ralneren.UnifiedLuminaireData;


namespace Dial.Photometry
{
	public class Photometry
	{
		private byte[] m_FileContent = null;
		private string m_FileName= "" ;

		public Photometry()
		{
		}

		public Photometry(string fileName)
		{
			m_FileContent = ReadPhotometryFile(fileName);
			m_FileName = fileName ;
		}

		public Photometry(byte[] fileData)
		{
			m_FileContent = fileData ;
		}

		public Photometry(byte[] fileData, string fileName)
		{
			m_FileContent = fileData ;
			m_FileName = fileName ;
		}

		public string FileName
		{
			set { m_FileName = value ; }
			get { return m_FileName ; }
		}

		public byte[] FileContent
		{
			get { return m_FileContent ; }
		}

		public void LoadFromFile(string fileName)
		{
			// A null or empty name leaves the current content and name unchanged instead of
			// throwing.
			if ( fileName != null  && fileName != "" )
			{
				m_FileContent = ReadPhotometryFile(fileName);
				m_FileName = fileName ;				
			}
		}

		public void LoadByteArray(byte[] fileData)
		{
			// Cloning means later changes to the caller's array do not reach the stored content,
			// unlike the byte-array constructors, which keep the caller's reference.
			m_FileContent = (byte[])fileData.Clone() ;
			m_FileName = "" ;
		}

		public void LoadByteArray(byte[] fileData, string fileName)
		{
			m_FileContent = (byte[])fileData.Clone() ;
			m_FileName = fileName ;
		}

		private byte[] ReadPhotometryFile(string fileName)
		{
			// Read the selected file into a byte array
			string fileContent = "" ;
			ASCIIEncoding encoding = new ASCIIEncoding();

			if ( fileName == "" )
				throw new ArgumentException() ;

			if ( fileName == null )
				throw new ArgumentNullException() ;

			if ( !File.Exists(fileName) )
				throw new FileNotFoundException() ;


			// The file is read as text and re-encoded as ASCII, so the stored bytes are the ASCII
			// form of that text, not the raw file bytes.
			fileContent = File.ReadAllText(fileName) ;

			return encoding.GetBytes(fileContent);
		}
		
		private byte[] PictureAsByteArray(PictureFormat pictureFormat, int pictureSize)
		{
			// If loading or rendering throws, the catch below swallows it and this empty array is
			// returned.
			byte[] picture = new byte[0] ;

			if ( pictureSize <= 0 )
				throw new ArgumentException() ;

			try 
			{
				// The array is boxed to object because LoadFromSafearray takes an object by ref.
				object tmpbytearray = (object)m_FileContent ;
				
				LightEmittingObj lightObj = new LightEmittingObj() ;
				((ILightEmittingObj7)lightObj).LoadFromSafearray(ref tmpbytearray);
				picture = (byte[])((ILightEmittingObj7)lightObj).GetLVKPictureAsSafearray(pictureFormat, pictureSize);
			}

			catch (Exception ex)
			{
				string message = ex.Message ;
			}

			return picture ;
		}
		
		public byte[] GetPictureAsByteArray(PictureFormat pictureFormat, int pictureSize)
		{
			return PictureAsByteArray(pictureFormat, pictureSize);
		}

		public System.Drawing.Bitmap GetPictureAsBitmap(PictureFormat pictureFormat, int pictureSize)
		{
			byte[] tmpByteArray = GetPictureAsByteArray(pictureFormat, pictureSize);

			MemoryStream thestream = new MemoryStream(tmpByteArray);
			Bitmap thebitmap;
			using (Bitmap streamBitmap = new Bitmap(thestream))
			{
				// Copying into a new Bitmap lets the result outlive the stream-backed bitmap,
				// which is disposed here, and the stream, which is closed next.
				thebitmap = new Bitmap(streamBitmap);
			}
			thestream.Close();

			return thebitmap ;
		}
	}
}
