using SnmpSharpNet;
using System.Diagnostics;
using System.Net;
using System.Reflection;

namespace RensaRel
{
    internal class NewtecMCX7000DriverSNMP : DriverBase
    {
        /// <summary>
        /// The port and device address are passed to the base class. The SNMP calls below always
        /// use port 161 for reads and the UdpTarget defaults for sets.
        /// </summary>
        public NewtecMCX7000DriverSNMP(string IP, int port, byte deviceAddress) : base(IP, port, deviceAddress) { }

        public string OutputFrequency { get; set; }
        public double OutputFrequencyDouble { get; set; }
        public string TransmitStatus { get; set; }
        public string OutputLevel { get; set; }
        public decimal OutputLevelDecimal { get; set; }
        public string BitRate { get; set; }
        public string CurrentAlarmState { get; set; }
        public string BasebandInterface { get; set; }
        public string CarrierModulation { get; set; }
        public string TsInput { get; set; }

        /// <summary>
        /// Same flow and unit scaling as the other modulator driver, but with this model's OIDs.
        /// Only the alarm-state OID is shared between the two models.
        /// </summary>
        public RV ReadMainParameters()
        {
            // ReturnValue is shared across calls, so it is cleared here. Otherwise an error from
            // an earlier read would still be set after a good read.
            ReturnValue.Error = false;

            try
            {
                //To meassure how fast it returns.
                var StartSW = new Stopwatch();
                StartSW.Start();

                // SNMP community name
                OctetString community = new OctetString("public");

                // Define agent parameters class
                AgentParameters param = new AgentParameters(community);

                // Set SNMP version to 2
                param.Version = SnmpVersion.Ver2;

                //IP address
                IpAddress IP_Addr = new IpAddress(IP);

                // Construct the agent address object
                UdpTarget target = new UdpTarget((IPAddress)IP_Addr, 161, 2000, 1);

                // Pdu class used for all requests with initial values
                Pdu pdu = new Pdu(PduType.Get);
                // The VbList indices used below follow the order of these Add calls. Reordering or
                // inserting an OID shifts every index after it.
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.4.0");
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.10.0");
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.14.0");
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.5.0");
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.100.1.10.3.0");
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.6000.1.1.1.1.11.0");

                SnmpV2Packet result = (SnmpV2Packet)target.Request(pdu, param);

                //If SNMP respond is true then find the error. If there is no any error return "return value with false"
                if (result != null)
                {
                    // A non-zero status such as noSuchName (2) fails the whole read, and none of
                    // the properties are updated.
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        // agent reported an error with the request
                        ReturnValue.Error = true;
                        ReturnValue.ErrorMessage = String.Format("Error in SNMP reply. Error {0} index {1}",
                            result.Pdu.ErrorStatus,
                            result.Pdu.ErrorIndex);

                        return ReturnValue;
                    }
                    else
                    {
                        TransmitStatus = result.Pdu.VbList[0].Value.ToString();

                        string OutputLevelTemp = result.Pdu.VbList[1].Value.ToString();
                        // The level comes in tenths of a dBm: "-105" becomes "-10.5 dBm". An empty
                        // value makes Insert(-1) throw, which the outer catch handles.
                        OutputLevel = OutputLevelTemp.Insert(OutputLevelTemp.Length - 1, ".") + " dBm";

                        string OutputFrequencyTemp = result.Pdu.VbList[2].Value.ToString();
                        OutputFrequency = result.Pdu.VbList[3].Value.ToString();

                        try
                        {
                            // The frequency comes in Hz: 1450000000 / 1000000 is shown as "1450
                            // MHz".
                            OutputFrequencyDouble = (Convert.ToDouble(OutputFrequency) / 1000000);
                            OutputFrequency = OutputFrequencyDouble.ToString("0.## MHz");
                            OutputLevelDecimal = (Convert.ToDecimal(OutputLevelTemp) / 10);
                        }
                        catch (Exception E)
                        {
                            ReturnValue.Error = true;
                            ReturnValue.ErrorMessage = E.ToString() + Environment.NewLine + this.GetType().FullName + " " + MethodBase.GetCurrentMethod().Name;
                        }

                        CurrentAlarmState = result.Pdu.VbList[4].Value.ToString();

                        CarrierModulation = result.Pdu.VbList[5].Value.ToString();

                        // Values not listed here are kept as the raw number string.
                        switch (CarrierModulation)
                        {
                            case "0":
                                CarrierModulation = "Pure Carrier";
                                break;

                            case "1":
                                CarrierModulation = "ON";
                                break;

                            case "3":
                                CarrierModulation = "testclkdiv4";
                                break;

                            case "4":
                                CarrierModulation = "testclkdiv8";
                                break;

                            case "5":
                                CarrierModulation = "testclkdiv16";
                                break;
                        }

                        StartSW.Stop();

                        ReturnValue.WarningMessage = StartSW.ElapsedMilliseconds.ToString() + " ms";

                        return ReturnValue;
                    }
                }
                else
                {
                    //SNMP Result is null.
                    ReturnValue.Error = true;
                    ReturnValue.ErrorMessage = "SNMP request returns null.";

                    return ReturnValue;
                }
            }
            //catch the exception if the SNMP request catch error. Set the error to "true" and inform about the real error on the screen.
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, becomes the message shown to
                // the user.
                ReturnValue.Error = true;
                ReturnValue.ErrorMessage = ex.ToString();
                return ReturnValue;
            }
            finally
            {
                // finally runs on every return path, so the source names are always set.
                ReturnValue.SourceMethodName = MethodBase.GetCurrentMethod().Name;
                ReturnValue.SourceClassName = this.GetType().FullName;
            }
        }

        /// <summary>
        /// Reads the TS input selection. The OID must match the one written by SetInputA and
        /// SetInputB, with 10 replaced by 3 in the column position.
        /// </summary>
        public RV ReadTSInput()
        {
            ReturnValue.Error = false;

            try
            {
                //To meassure how fast it returns.
                var StartSW = new Stopwatch();
                StartSW.Start();

                // SNMP community name
                OctetString community = new OctetString("public");

                // Define agent parameters class
                AgentParameters param = new AgentParameters(community);

                // Set SNMP version to 2
                param.Version = SnmpVersion.Ver2;

                //IP address
                IpAddress IP_Addr = new IpAddress(IP);

                // Construct the agent address object
                UdpTarget target = new UdpTarget((IPAddress)IP_Addr, 161, 2000, 1);

                // Pdu class used for all requests with initial values
                Pdu pdu = new Pdu(PduType.Get);
                // The index after the column is a length-prefixed string: a count of 9, then nine
                // character codes. Changing the name means changing both the count and the codes.
                pdu.VbList.Add(".1.3.6.1.4.1.5835.5.2.7200.1.1.1.1.3.9.80.114.111.116.101.99.116.45.49");
                SnmpV2Packet result = (SnmpV2Packet)target.Request(pdu, param);

                //If SNMP respond is true then find the error. If there is no any error return "return value with false"
                if (result != null)
                {
                    if (result.Pdu.ErrorStatus != 0)
                    {
                        // agent reported an error with the request
                        ReturnValue.Error = true;
                        ReturnValue.ErrorMessage = String.Format("Error in SNMP reply. Error {0} index {1}",
                            result.Pdu.ErrorStatus,
                            result.Pdu.ErrorIndex);

                        return ReturnValue;
                    }
                    else
                    {
                        // The value is stored raw. Per SetInputA and SetInputB, 0 means input A
                        // and 1 means input B.
                        TsInput = result.Pdu.VbList[0].Value.ToString();

                        return ReturnValue;
                    }
                }
                else
                {
                    //SNMP Result is null.
                    ReturnValue.Error = true;
                    ReturnValue.ErrorMessage = "SNMP request returns null.";

                    return ReturnValue;
                }
            }
            //catch the exception if the SNMP request catch error. Set the error to "true" and inform about the real error on the screen.
            catch (Exception ex)
            {
                ReturnValue.Error = true;
                ReturnValue.ErrorMessage = ex.ToString();
                return ReturnValue;
            }
            finally
            {
                ReturnValue.SourceMethodName = MethodBase.GetCurrentMethod().Name;
                ReturnValue.SourceClassName = this.GetType().FullName;
            }
        }

        /// <summary>
        /// Writes one Integer32 value with the "private" community. Each call uses a new RV. Error
        /// is set when an exception is thrown, no reply comes back or the agent answers with a
        /// non-zero error status.
        /// </summary>
        public RV SendSNMPSetCommand(string OID, int parameter)
        {
            RV returnv = new RV();
            try
            {
                UdpTarget target = new UdpTarget((IPAddress)new IpAddress(this.IP));
                Pdu pdu = new Pdu(PduType.Set);
                pdu.VbList.Add(new Oid(OID), new SnmpSharpNet.Integer32(parameter));

                AgentParameters param = new AgentParameters(SnmpVersion.Ver2, new OctetString("private"));

                try
                {
                    SnmpV2Packet result = target.Request(pdu, param) as SnmpV2Packet;
                    if (result == null || result.Pdu.ErrorStatus != 0)
                    {
                        // agent rejected the set, or no v2 reply came back
                        returnv.Error = true;
                        returnv.ErrorMessage = result == null ? "SNMP request returns null." : String.Format("Error in SNMP reply. Error {0} index {1}",
                            result.Pdu.ErrorStatus,
                            result.Pdu.ErrorIndex);
                    }
                    return returnv;
                }

                catch (Exception ex)
                {
                    returnv.Error = true;
                    returnv.ErrorMessage = ex.ToString();

                    return returnv;
                }
            }
            catch (Exception ex)
            {
                returnv.Error = true;
                returnv.ErrorMessage = ex.ToString();
                return returnv;
            }
        }

        /// <summary>
        /// Writes 0 to the same table row that ReadTSInput reads. SetInputB writes 1 to it.
        /// </summary>
        public RV SetInputA()
        {
            return (SendSNMPSetCommand(".1.3.6.1.4.1.5835.5.2.7200.1.1.1.1.10.9.80.114.111.116.101.99.116.45.49", 0));
        }

        public RV SetInputB()
        {
            return (SendSNMPSetCommand(".1.3.6.1.4.1.5835.5.2.7200.1.1.1.1.10.9.80.114.111.116.101.99.116.45.49", 1));
        }
    }
}
