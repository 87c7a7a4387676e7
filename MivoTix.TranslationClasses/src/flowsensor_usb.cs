/*
 * Decodes one byte report from a flow sensor. It reads a report id byte, sixteen little-endian
 * long flow values, an index byte, a timeout byte, two bytes kept privately, five little-endian
 * device information integers, and then production month and year bytes. CreateStructureFromData
 * walks the buffer with one position counter advanced by each read, so the read order is the
 * layout, and the getters expose the values from the last decode.
 */
using System;
using System.ComponentModel.Design;
 



namespace MivoTix.TranslationClasses
{
	public class flowsensor_usb
	{
	   #region enums
	   /// <summary>
	   /// DATA is the only value. ReadTransferType stores it for callers, but the parser never
	   /// reads it.
	   /// </summary>
	   [Flags()]
	   public enum TransferTypeRegister : byte
	   {
			DATA = 0x1
	   }
	   #endregion
		#region privates
		   private TransferTypeRegister m_ReadTransferType;


		/// <summary>
		/// All sixteen slots are overwritten on every decode.
		/// </summary>
		private long[] m_flowBuffer = new long[16];
		private byte m_reportID;
		private byte m_indexNow;
		private byte m_timeout;
		private byte[] m_temp = new byte[2];
		private CDeviceInformations m_DeviceInformations = new CDeviceInformations(); 
		#endregion
		#region Properties
		#region write Properties 
		public TransferTypeRegister ReadTransferType
		{
			get
			{
				return m_ReadTransferType;
			}
			set
			{
				m_ReadTransferType = value;
			}
		}
		#endregion
		#region 
		public byte reportId
		{
			get
			{
				return m_reportID;
			}
		}
		/// <summary>
		/// Returns the internal array, so a later decode changes what callers already hold.
		/// </summary>
		public Int64[] flowBuffer
		{
			get
			{
				return m_flowBuffer;
			}
		}
		public byte indexNow
		{
			get
			{
				return m_indexNow;
			}
		}
		/// <summary>
		/// Any nonzero report byte reads as true.
		/// </summary>
		public bool timeout
		{
			get
			{
				if (m_timeout == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		public CDeviceInformations DeviceInformations
		{
			get
			{
				return m_DeviceInformations;
			}
		}
		#endregion
		#endregion
		#region methods
		#region create Structure
		/// <summary>
		/// Returns true without validation; the buffer must cover every field, and the direct
		/// indexing throws IndexOutOfRangeException on a short buffer.
		/// </summary>
		public bool CreateStructureFromData(byte[] buffer)
		{
			int pos = 0;
			int i = 0;

			m_reportID = buffer[pos];
			pos++;
			for (i = 0; i < 16; i++)
			{
				m_flowBuffer[i] = TranslationFunctions.GetLong(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			}
			m_indexNow = buffer[pos];
			pos++;
			m_timeout = buffer[pos];
			pos++;
			// These two bytes are read only to keep the position aligned; no property exposes
			// them.
			m_temp[0] = buffer[pos];
			pos++;
			m_temp[1] = buffer[pos];
			pos++;
			m_DeviceInformations.FirmwareRevision = TranslationFunctions.GetInteger(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			m_DeviceInformations.HardwareRevision = TranslationFunctions.GetInteger(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			m_DeviceInformations.OsVersion = TranslationFunctions.GetInteger(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			m_DeviceInformations.SerialNumber = TranslationFunctions.GetInteger(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			m_DeviceInformations.Flashcounter = TranslationFunctions.GetInteger(buffer, ref pos, TranslationFunctions.byteOrder.littleEndian);
			m_DeviceInformations.ProductionMonth = buffer[pos];
			pos++;
			m_DeviceInformations.ProductionYear = buffer[pos];
			pos++;
			return true;
		}
		#endregion 
		#endregion
	}
}
