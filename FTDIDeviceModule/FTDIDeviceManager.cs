/*
 * Lists the FTDI devices seen by the native driver and sorts them into two lists supplied by the
 * caller. Devices not yet opened go into one list, but only if their vendor ID appears in a filter
 * string. The other list gets the serial numbers of devices that are already open. Any driver
 * status other than OK throws a LoggedException.
 */
using System;
using System.Collections.Generic;
using HelperLibrary;

namespace FTDIDeviceModule
{
  public class FTDIDeviceManager : Singleton<FTDIDeviceManager>
  {
    /// <summary>
    /// ctor
    /// </summary>
    private FTDIDeviceManager()
    {
    }

    /// <summary>
    /// return an array with all USB device info nodes
    /// </summary>
    private FTD2XXNative.FT_DEVICE_LIST_INFO_NODE[] GetDeviceInfoList()
    {
      //  important data
      int numDevs = 0;
      FTD2XXNative.FT_STATUS ftStatus;

      //  get device count
      ftStatus = FTD2XXNative.FT_CreateDeviceInfoList(out numDevs);
      if (ftStatus != FTD2XXNative.FT_STATUS.FT_OK)
      {
        throw new LoggedException("Unable to retrieve FTDI device list.");
      }
      //  bring num devs info into dev list
      FTD2XXNative.FT_DEVICE_LIST_INFO_NODE[] devicedata = new FTD2XXNative.FT_DEVICE_LIST_INFO_NODE[numDevs];
      // FT_CreateDeviceInfoList must run first, since it builds the driver's list and gives the
      // count that sizes this array.
      ftStatus = FTD2XXNative.FT_GetDeviceInfoList(devicedata, ref numDevs);
      if (ftStatus != FTD2XXNative.FT_STATUS.FT_OK)
      {
        throw new LoggedException("Unable to retrieve FTDI device list. FT_GetDeviceInfoList returned " + ftStatus.ToString());
      }

      return devicedata;
    }

    /// <summary>
    /// return all accessible ftdi controlled devices
    /// </summary>
    public void SearchForFTDIDevices(ref List<FTDIDevice> NewDevices, ref List<string> SerialNrConnectedDevices, string VendorIDFilter)
    {
      FTD2XXNative.FT_DEVICE_LIST_INFO_NODE[] devicedata = GetDeviceInfoList();

      foreach (FTD2XXNative.FT_DEVICE_LIST_INFO_NODE data in devicedata)
      {
        // The upper 16 bits hold the vendor ID and the lower 16 the product ID. For example,
        // 0x12345678 gives vendor "1234".
        string VendorID = string.Format("{0:x4}", (ushort)(data.ID >> 16)).ToUpper();
        FTDIDevice tmpFTDIDevice = new FTDIDevice(string.Format("{0:x4}", (ushort)(data.ID)), data.SerialNumber, data.LocId);

        // Opened devices skip the vendor filter.
        if ((data.Flags & FTD2XXNative.FT_FLAGS.FT_FLAGS_OPENED) != FTD2XXNative.FT_FLAGS.FT_FLAGS_OPENED)
        {
          //  filter by vendor id
          if (VendorIDFilter.ToUpper().Contains(VendorID))
          {
            NewDevices.Add(tmpFTDIDevice);
          }
        }
        else
        {
          SerialNrConnectedDevices.Add(tmpFTDIDevice.SerialNumber);
        }
      }
    }
  }
}
