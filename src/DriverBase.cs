/*
 * Holds a device's connection settings (IP, port, device address) and status text, along with a
 * result object that the constructor creates. The constructor does not set DeviceID, so it stays 0
 * until assigned. SaveLog adds one line to a text file on the user's desktop, creating the file if
 * needed. The bit helpers read one bit of a value.
 */
using System;
using System.IO;

namespace RensaRel
{
  public class DriverBase
  {
    /// <summary>
    /// Created in the constructor, so it is non-null unless a caller replaces it.
    /// </summary>
    public RV ReturnValue;
    private string _IP = string.Empty;
    private int _port = 0;
    private byte _deviceAddress = 0;
    private byte _deviceID = 0;

    public string DeviceInfo { get; set; }

    public bool AlarmStatus { get; set; }

    public bool FaultStatus { get; set; }

    public string AlarmList { get; set; }

    public string FaultList { get; set; }

    public string InfoList { get; set; }

    public string ControlMode { get; set; }

    public string RemoteControlPoint { get; set; }

    public string IP
    {
      get => this._IP;
      set => this._IP = value;
    }

    public int Port
    {
      get => this._port;
      set => this._port = value;
    }

    public byte DeviceAddress
    {
      get => this._deviceAddress;
      set => this._deviceAddress = value;
    }

    public byte DeviceID
    {
      get => this._deviceID;
      set => this._deviceID = value;
    }

    public DriverBase(string IP, int port, byte deviceAddress)
    {
      this.IP = IP;
      this.Port = port;
      this.DeviceAddress = deviceAddress;
      this.ReturnValue = new RV();
    }

    public void SaveLog(string logInfo)
    {
      // The separator is joined as a literal backslash, which assumes a Windows path.
      string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\NMSLogs.txt";
      StreamWriter streamWriter;
      // A missing file is created, and an existing one is appended to. The file is opened and
      // closed on every call.
      if (!File.Exists(path))
      {
        streamWriter = new StreamWriter(path);
      }
      else
      {
        streamWriter = File.AppendText(path);
      }
      streamWriter.WriteLine(logInfo);
      streamWriter.Close();
    }

    /// <summary>
    /// Bit 0 is the least significant bit. For example, with b = 5 and bitNumber = 2, 4 &amp; 5 =
    /// 4, which returns true.
    /// </summary>
    public bool GetBit(byte b, int bitNumber) => (b & 1 << bitNumber) != 0;

    public bool GetBit(ushort b, int bitNumber) => (b & 1 << bitNumber) != 0;

    private string GetBits(byte byteValue)
    {
      // Convert.ToString(5, 2) gives "101", and the loop adds five zeros to give "00000101".
      string bits = Convert.ToString(byteValue, 2);
      string padding = string.Empty;
      for (int length = bits.Length; length < 8; ++length)
        padding += "0";
      return padding + bits;
    }
  }
}
