using System;

namespace FTDIDeviceModule
{
  /// <summary>
  /// Wraps one driver programming record and fills it from one of five chip-family setting structs;
  /// each constructor sets only the fields that family uses and leaves the rest at their defaults.
  /// </summary>
  public class FTDIEEPROM
  {
    /// <summary>
    /// The record is built once per constructor and is internal so the native calls in this module
    /// can pass it to the driver directly.
    /// </summary>
    internal FTD2XXNative.FT_PROGRAM_DATA mEEPROM = new FTD2XXNative.FT_PROGRAM_DATA();

    /// <summary>
    /// FT232R variant
    /// </summary>
    public FTDIEEPROM(FT232R_EEPROM_STRUCTURE EEPROM)
    {
      //  Init EEprom structure
      mEEPROM.Signature1 = 0x00000000;
      // Every variant writes the same fixed pair of signature values; keep them identical across
      // constructors so the driver sees the record the same way whichever family filled it.
      mEEPROM.Signature2 = 0xffffffff;
      // Version picks which block of the record the driver reads, and each constructor uses its
      // own number: FT232B 0, FT2232 1, FT232R 2, FT2232H 3, FT4232H 4. A wrong number pairs the
      // record with the wrong family's fields.
      mEEPROM.Version = 2;
      mEEPROM.VendorId = EEPROM.VendorId;
      mEEPROM.ProductId = EEPROM.ProductId;
      mEEPROM.Manufacturer = EEPROM.Manufacturer;
      mEEPROM.ManufacturerId = EEPROM.ManufacturerId;
      mEEPROM.Description = EEPROM.Description;
      mEEPROM.SerialNumber = EEPROM.SerialNumber;
      mEEPROM.MaxPower = EEPROM.MaxPower;
      // PnP is always forced to 1 here; the caller's struct has no field for it.
      mEEPROM.PnP = 0x01;
      mEEPROM.SelfPowered = EEPROM.SelfPowered;
      mEEPROM.RemoteWakeup = EEPROM.RemoteWakeup;
      mEEPROM.UseExtOsc = EEPROM.UseExtOsc;
      mEEPROM.HighDriveIOs = EEPROM.HighDriveIOs;
      mEEPROM.EndpointSize = EEPROM.EndpointSize;
      // The FT232R copies go into the R-suffixed fields of the shared record, not the plain
      // PullDownEnable and SerNumEnable used by the FT232B constructor.
      mEEPROM.PullDownEnableR = EEPROM.PullDownEnable;
      mEEPROM.SerNumEnableR = EEPROM.SerNumEnable;
      mEEPROM.InvertCTS = EEPROM.InvertCTS;
      mEEPROM.InvertDCD = EEPROM.InvertDCD;
      mEEPROM.InvertDSR = EEPROM.InvertDSR;
      mEEPROM.InvertDTR = EEPROM.InvertDTR;
      mEEPROM.InvertRI = EEPROM.InvertRI;
      mEEPROM.InvertRTS = EEPROM.InvertRTS;
      mEEPROM.InvertRXD = EEPROM.InvertRXD;
      mEEPROM.InvertTXD = EEPROM.InvertTXD;
      // The five Cbus values are copied as raw bytes with no range check, so whatever the caller
      // puts there is what gets programmed.
      mEEPROM.Cbus0 = EEPROM.Cbus0;
      mEEPROM.Cbus1 = EEPROM.Cbus1;
      mEEPROM.Cbus2 = EEPROM.Cbus2;
      mEEPROM.Cbus3 = EEPROM.Cbus3;
      mEEPROM.Cbus4 = EEPROM.Cbus4;
      mEEPROM.RIsVCP = EEPROM.RIsVCP;
    }
    /// <summary>
    /// FT2232 variant
    /// </summary>
    public FTDIEEPROM(FT2232_EEPROM_STRUCTURE EEPROM)
    {
      //  Init EEprom structure
      mEEPROM.Signature1 = 0x00000000;
      mEEPROM.Signature2 = 0xffffffff;
      // Version 1 makes the driver read the fields with the 5 suffix set below.
      mEEPROM.Version = 1;
      mEEPROM.VendorId = EEPROM.VendorId;
      mEEPROM.ProductId = EEPROM.ProductId;
      mEEPROM.Manufacturer = EEPROM.Manufacturer;
      mEEPROM.ManufacturerId = EEPROM.ManufacturerId;
      mEEPROM.Description = EEPROM.Description;
      mEEPROM.SerialNumber = EEPROM.SerialNumber;
      mEEPROM.MaxPower = EEPROM.MaxPower;
      mEEPROM.PnP = 0x01;
      mEEPROM.SelfPowered = EEPROM.SelfPowered;
      mEEPROM.RemoteWakeup = EEPROM.RemoteWakeup;
      // Rev5 and the four isochronous flags are fixed constants; the FT2232 struct has no matching
      // inputs, so callers cannot change them.
      mEEPROM.Rev5 = 0x01;
      mEEPROM.IsoInA = 0x00;
      mEEPROM.IsoInB = 0x00;
      mEEPROM.IsoOutA = 0x00;
      mEEPROM.IsoOutB = 0x00;
      // The shared settings go into the 5-suffixed copies, because the plain fields belong to the
      // FT232B layout.
      mEEPROM.PullDownEnable5 = EEPROM.PullDownEnable;
      mEEPROM.SerNumEnable5 = EEPROM.SerNumEnable;
      mEEPROM.USBVersion5 = EEPROM.USBVersion;
      mEEPROM.USBVersionEnable5 = EEPROM.USBVersionEnable;
      mEEPROM.AIsHighCurrent = EEPROM.AIsHighCurrent;
      mEEPROM.BIsHighCurrent = EEPROM.BIsHighCurrent;
      mEEPROM.IFAIsFifo = EEPROM.IFAIsFifo;
      mEEPROM.IFAIsFifoTar = EEPROM.IFAIsFifoTar;
      mEEPROM.IFAIsFastSer = EEPROM.IFAIsFastSer;
      mEEPROM.AIsVCP = EEPROM.AIsVCP;
      mEEPROM.IFBIsFifo = EEPROM.IFBIsFifo;
      mEEPROM.IFBIsFifoTar = EEPROM.IFBIsFifoTar;
      mEEPROM.IFBIsFastSer = EEPROM.IFBIsFastSer;
      mEEPROM.BIsVCP = EEPROM.BIsVCP;
    }
    /// <summary>
    /// FT232B variant
    /// </summary>
    public FTDIEEPROM(FT232B_EEPROM_STRUCTURE EEPROM)
    {
      //  Init EEprom structure
      mEEPROM.Signature1 = 0x00000000;
      mEEPROM.Signature2 = 0xffffffff;
      // Version 0 pairs with the unsuffixed PullDownEnable, SerNumEnable and USBVersion fields and
      // with Rev4.
      mEEPROM.Version = 0;
      mEEPROM.VendorId = EEPROM.VendorId;
      mEEPROM.ProductId = EEPROM.ProductId;
      mEEPROM.Manufacturer = EEPROM.Manufacturer;
      mEEPROM.ManufacturerId = EEPROM.ManufacturerId;
      mEEPROM.Description = EEPROM.Description;
      mEEPROM.SerialNumber = EEPROM.SerialNumber;
      mEEPROM.MaxPower = EEPROM.MaxPower;
      mEEPROM.PnP = 0x01;
      mEEPROM.SelfPowered = EEPROM.SelfPowered;
      mEEPROM.RemoteWakeup = EEPROM.RemoteWakeup;
      // Rev4 and both isochronous flags are fixed constants with no counterpart in the FT232B
      // struct.
      mEEPROM.Rev4 = 0x01;
      mEEPROM.IsoIn = 0x00;
      mEEPROM.IsoOut = 0x00;
      mEEPROM.PullDownEnable = EEPROM.PullDownEnable;
      mEEPROM.SerNumEnable = EEPROM.SerNumEnable;
      mEEPROM.USBVersionEnable = EEPROM.USBVersionEnable;
      mEEPROM.USBVersion = EEPROM.USBVersion;
    }
    /// <summary>
    /// FT2232H variant
    /// </summary>
    public FTDIEEPROM(FT2232H_EEPROM_STRUCTURE EEPROM)
    {
      //  Init EEprom structure
      mEEPROM.Signature1 = 0x00000000;
      mEEPROM.Signature2 = 0xffffffff;
      // Version 3 makes the driver read the 7-suffixed copies and the AL, AH, BL and BH pin-group
      // fields.
      mEEPROM.Version = 3;
      mEEPROM.VendorId = EEPROM.VendorId;
      mEEPROM.ProductId = EEPROM.ProductId;
      mEEPROM.Manufacturer = EEPROM.Manufacturer;
      mEEPROM.ManufacturerId = EEPROM.ManufacturerId;
      mEEPROM.Description = EEPROM.Description;
      mEEPROM.SerialNumber = EEPROM.SerialNumber;
      mEEPROM.MaxPower = EEPROM.MaxPower;
      mEEPROM.PnP = 0x01;
      mEEPROM.SelfPowered = EEPROM.SelfPowered;
      mEEPROM.RemoteWakeup = EEPROM.RemoteWakeup;

      mEEPROM.PullDownEnable7 = EEPROM.PullDownEnable;
      mEEPROM.SerNumEnable7 = EEPROM.SerNumEnable;

      // Drive current bytes pass through unchecked; the struct comments list 4, 8, 12 and 16 mA as
      // the valid values.
      mEEPROM.ALDriveCurrent = EEPROM.ALDriveCurrent;
      mEEPROM.ALSchmittInput = EEPROM.ALSchmittInput;
      mEEPROM.ALSlowSlew = EEPROM.ALSlowSlew;

      mEEPROM.AHDriveCurrent = EEPROM.AHDriveCurrent;
      mEEPROM.AHSchmittInput = EEPROM.AHSchmittInput;
      mEEPROM.AHSlowSlew = EEPROM.AHSlowSlew;

      mEEPROM.BLSlowSlew = EEPROM.BLSlowSlew;
      mEEPROM.BLDriveCurrent = EEPROM.BLDriveCurrent;
      mEEPROM.BLSchmittInput = EEPROM.BLSchmittInput;

      mEEPROM.BHDriveCurrent = EEPROM.BHDriveCurrent;
      mEEPROM.BHSchmittInput = EEPROM.BHSchmittInput;
      mEEPROM.BHSlowSlew = EEPROM.BHSlowSlew;

      mEEPROM.IFAIsFifo7 = EEPROM.IFAIsFifo;
      mEEPROM.IFAIsFastSer7 = EEPROM.IFAIsFastSer;
      mEEPROM.IFAIsFifoTar7 = EEPROM.IFAIsFifoTar;
      mEEPROM.AIsVCP7 = EEPROM.AIsVCP;

      mEEPROM.IFBIsFastSer7 = EEPROM.IFBIsFastSer;
      mEEPROM.IFBIsFifo7 = EEPROM.IFBIsFifo;
      mEEPROM.IFBIsFifoTar7 = EEPROM.IFBIsFifoTar;
      mEEPROM.BIsVCP7 = EEPROM.BIsVCP;
      // PowerSaveEnable exists only in this family's layout, and nothing else here sets it.
      mEEPROM.PowerSaveEnable = EEPROM.PowerSaveEnable;
    }
    /// <summary>
    /// FT4232H variant
    /// </summary>
    public FTDIEEPROM(FT4232H_EEPROM_STRUCTURE EEPROM)
    {
      //  Init EEprom structure
      mEEPROM.Signature1 = 0x00000000;
      mEEPROM.Signature2 = 0xffffffff;
      // Version 4 makes the driver read the 8-suffixed copies and the fields for ports A to D.
      mEEPROM.Version = 4;
      mEEPROM.VendorId = EEPROM.VendorId;
      mEEPROM.ProductId = EEPROM.ProductId;
      mEEPROM.Manufacturer = EEPROM.Manufacturer;
      mEEPROM.ManufacturerId = EEPROM.ManufacturerId;
      mEEPROM.Description = EEPROM.Description;
      mEEPROM.SerialNumber = EEPROM.SerialNumber;
      mEEPROM.MaxPower = EEPROM.MaxPower;
      mEEPROM.PnP = 0x01;
      mEEPROM.SelfPowered = EEPROM.SelfPowered;
      mEEPROM.RemoteWakeup = EEPROM.RemoteWakeup;

      mEEPROM.PullDownEnable8 = EEPROM.PullDownEnable;
      mEEPROM.SerNumEnable8 = EEPROM.SerNumEnable;

      mEEPROM.ASlowSlew = EEPROM.ASlowSlew;
      mEEPROM.ASchmittInput = EEPROM.ASchmittInput;
      mEEPROM.ADriveCurrent = EEPROM.ADriveCurrent;

      mEEPROM.BSlowSlew = EEPROM.BSlowSlew;
      mEEPROM.BSchmittInput = EEPROM.BSchmittInput;
      mEEPROM.BDriveCurrent = EEPROM.BDriveCurrent;

      mEEPROM.CSlowSlew = EEPROM.CSlowSlew;
      mEEPROM.CSchmittInput = EEPROM.CSchmittInput;
      mEEPROM.CDriveCurrent = EEPROM.CDriveCurrent;

      mEEPROM.DSlowSlew = EEPROM.DSlowSlew;
      mEEPROM.DSchmittInput = EEPROM.DSchmittInput;
      mEEPROM.DDriveCurrent = EEPROM.DDriveCurrent;

      // One RS485 transmit-enable flag is copied per port; each is independent of that port's VCP
      // flag below.
      mEEPROM.ARIIsTXDEN = EEPROM.ARIIsTXDEN;
      mEEPROM.BRIIsTXDEN = EEPROM.BRIIsTXDEN;
      mEEPROM.CRIIsTXDEN = EEPROM.CRIIsTXDEN;
      mEEPROM.DRIIsTXDEN = EEPROM.DRIIsTXDEN;

      mEEPROM.AIsVCP8 = EEPROM.AIsVCP;
      mEEPROM.BIsVCP8 = EEPROM.BIsVCP;
      mEEPROM.CIsVCP8 = EEPROM.CIsVCP;
      mEEPROM.DIsVCP8 = EEPROM.DIsVCP;
    }
    /// <summary>
    /// Caller-side settings for the FT2232H; the constructor copies every field to a record slot,
    /// so any field added here needs a line there too.
    /// </summary>
    public struct FT2232H_EEPROM_STRUCTURE
    {
      public UInt16 VendorId;
      public UInt16 ProductId;
      public string Manufacturer;
      public string ManufacturerId;
      public string Description;
      public string SerialNumber;
      public UInt16 MaxPower;
      // default 90mA
      public UInt16 SelfPowered; // 0 = bus powered
      public UInt16 RemoteWakeup; // 0 = not capable
      public byte PullDownEnable;                // non-zero if pull down enabled
      public byte SerNumEnable;                  // non-zero if serial number to be used
      public byte ALSlowSlew;                    // non-zero if AL pins have slow slew
      public byte ALSchmittInput;                // non-zero if AL pins are Schmitt input
      public byte ALDriveCurrent;                // valid values are 4mA, 8mA, 12mA, 16mA
      public byte AHSlowSlew;                    // non-zero if AH pins have slow slew
      public byte AHSchmittInput;                // non-zero if AH pins are Schmitt input
      public byte AHDriveCurrent;                // valid values are 4mA, 8mA, 12mA, 16mA
      public byte BLSlowSlew;                    // non-zero if BL pins have slow slew
      public byte BLSchmittInput;                // non-zero if BL pins are Schmitt input
      public byte BLDriveCurrent;                // valid values are 4mA, 8mA, 12mA, 16mA
      public byte BHSlowSlew;                    // non-zero if BH pins have slow slew
      public byte BHSchmittInput;                // non-zero if BH pins are Schmitt input
      public byte BHDriveCurrent;                // valid values are 4mA, 8mA, 12mA, 16mA
      public byte IFAIsFifo;                     // non-zero if interface is 245 FIFO
      public byte IFAIsFifoTar;                  // non-zero if interface is 245 FIFO CPU target
      public byte IFAIsFastSer;                  // non-zero if interface is Fast serial
      public byte AIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte IFBIsFifo;                     // non-zero if interface is 245 FIFO
      public byte IFBIsFifoTar;                  // non-zero if interface is 245 FIFO CPU target
      public byte IFBIsFastSer;                  // non-zero if interface is Fast serial
      public byte BIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte PowerSaveEnable;               // non-zero if using BCBUS7 to save power for self-powered designs
    };
    /// <summary>
    /// Caller-side settings for the FT2232; USBVersion is only honoured when USBVersionEnable is
    /// non-zero.
    /// </summary>
    public struct FT2232_EEPROM_STRUCTURE
    {
      public UInt16 VendorId;
      public UInt16 ProductId;
      public string Manufacturer;
      public string ManufacturerId;
      public string Description;
      public string SerialNumber;
      public UInt16 MaxPower;
      // default 90mA
      public UInt16 SelfPowered; // 0 = bus powered
      public UInt16 RemoteWakeup; // 0 = not capable
      public byte PullDownEnable;                // non-zero if pull down enabled
      public byte SerNumEnable;                  // non-zero if serial number to be used
      public byte USBVersionEnable;              // non-zero if chip uses USBVersion
      /// <summary>
      /// Binary-coded decimal, for example 0x0110 for USB 1.1 and 0x0200 for USB 2.0.
      /// </summary>
      public UInt16 USBVersion;                  // BCD (0x0200 => USB2)
      public byte AIsHighCurrent;                // non-zero if interface is high current
      public byte BIsHighCurrent;                // non-zero if interface is high current
      public byte IFAIsFifo;                     // non-zero if interface is 245 FIFO
      public byte IFAIsFifoTar;                  // non-zero if interface is 245 FIFO CPU target
      public byte IFAIsFastSer;                  // non-zero if interface is Fast serial
      public byte AIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte IFBIsFifo;                     // non-zero if interface is 245 FIFO
      public byte IFBIsFifoTar;                  // non-zero if interface is 245 FIFO CPU target
      public byte IFBIsFastSer;                  // non-zero if interface is Fast serial
      public byte BIsVCP;                        // non-zero if interface is to use VCP drivers
    };
    /// <summary>
    /// Caller-side settings for the FT232B, the smallest set and the one mapped to record version
    /// 0.
    /// </summary>
    public struct FT232B_EEPROM_STRUCTURE
    {
      public UInt16 VendorId;
      public UInt16 ProductId;
      public string Manufacturer;
      public string ManufacturerId;
      public string Description;
      public string SerialNumber;
      public UInt16 MaxPower;
      // default 90mA
      public UInt16 SelfPowered; // 0 = bus powered
      public UInt16 RemoteWakeup; // 0 = not capable
      public byte PullDownEnable;                // non-zero if pull down enabled
      public byte SerNumEnable;                  // non-zero if serial number to be used
      public byte USBVersionEnable;              // non-zero if chip uses USBVersion
      public UInt16 USBVersion;                  // BCD (0x0200 => USB2)
    };
    /// <summary>
    /// Caller-side settings for the FT232R; it carries the line inversion and Cbus fields that no
    /// other family uses.
    /// </summary>
    public struct FT232R_EEPROM_STRUCTURE
    {
      public UInt16 VendorId;
      public UInt16 ProductId;
      public string Manufacturer;
      public string ManufacturerId;
      public string Description;
      public string SerialNumber;
      public UInt16 MaxPower;
      // default 90mA
      public UInt16 SelfPowered; // 0 = bus powered
      public UInt16 RemoteWakeup; // 0 = not capable
      public byte UseExtOsc;              // Use External Oscillator
      public byte HighDriveIOs;           // High Drive I/Os
      public byte EndpointSize;           // Endpoint size
      public byte PullDownEnable;         // non-zero if pull down enabled
      public byte SerNumEnable;           // non-zero if serial number to be used
      public byte InvertTXD;              // non-zero if invert TXD
      public byte InvertRXD;              // non-zero if invert RXD
      public byte InvertRTS;              // non-zero if invert RTS
      public byte InvertCTS;              // non-zero if invert CTS
      public byte InvertDTR;              // non-zero if invert DTR
      public byte InvertDSR;              // non-zero if invert DSR
      public byte InvertDCD;              // non-zero if invert DCD
      public byte InvertRI;               // non-zero if invert RI
      public byte Cbus0;                  // Cbus Mux control
      public byte Cbus1;                  // Cbus Mux control
      public byte Cbus2;                  // Cbus Mux control
      public byte Cbus3;                  // Cbus Mux control
      public byte Cbus4;                  // Cbus Mux control
      public byte RIsVCP;                 // non-zero if using VCP drivers
    }
    /// <summary>
    /// Caller-side settings for the FT4232H, with one slew, Schmitt, drive, TXDEN and VCP value per
    /// port A to D.
    /// </summary>
    public struct FT4232H_EEPROM_STRUCTURE
    {
      public UInt16 VendorId;
      public UInt16 ProductId;
      public string Manufacturer;
      public string ManufacturerId;
      public string Description;
      public string SerialNumber;
      public UInt16 MaxPower;
      // default 90mA
      public UInt16 SelfPowered; // 0 = bus powered
      public UInt16 RemoteWakeup; // 0 = not capable
      public byte PullDownEnable;                // non-zero if pull down enabled
      public byte SerNumEnable;                  // non-zero if serial number to be used
      public byte ASlowSlew;                     // non-zero if port A pins have slow slew
      public byte ASchmittInput;                 // non-zero if port A pins are Schmitt input
      public byte ADriveCurrent;                 // valid values are 4mA, 8mA, 12mA, 16mA
      public byte BSlowSlew;                     // non-zero if port B pins have slow slew
      public byte BSchmittInput;                 // non-zero if port B pins are Schmitt input
      public byte BDriveCurrent;                 // valid values are 4mA, 8mA, 12mA, 16mA
      public byte CSlowSlew;                     // non-zero if port C pins have slow slew
      public byte CSchmittInput;                 // non-zero if port C pins are Schmitt input
      public byte CDriveCurrent;                 // valid values are 4mA, 8mA, 12mA, 16mA
      public byte DSlowSlew;                     // non-zero if port D pins have slow slew
      public byte DSchmittInput;                 // non-zero if port D pins are Schmitt input
      public byte DDriveCurrent;                 // valid values are 4mA, 8mA, 12mA, 16mA
      public byte ARIIsTXDEN;                    // non-zero if port A uses RI as RS485 TXDEN
      public byte BRIIsTXDEN;                    // non-zero if port B uses RI as RS485 TXDEN
      public byte CRIIsTXDEN;                    // non-zero if port C uses RI as RS485 TXDEN
      public byte DRIIsTXDEN;                    // non-zero if port D uses RI as RS485 TXDEN
      public byte AIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte BIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte CIsVCP;                        // non-zero if interface is to use VCP drivers
      public byte DIsVCP;                        // non-zero if interface is to use VCP drivers
    };
  
  }
}
