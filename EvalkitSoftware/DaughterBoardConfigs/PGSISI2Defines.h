/* Command codes of the PGSISI2 firmware */
#ifndef PGSISI2DEFINES_H
#define PGSISI2DEFINES_H

#define CMD_GET_FIRMWARE_VERSION       0x01
#define CMD_GET_ERROR                  0x02
#define CMD_SHUTDOWN                   0x03
#define CMD_DEVICE_OFF                 0x04
#define CMD_SET_VOLTAGE_ANALOG_INOUT   0x10
#define CMD_ENABLE_ANALOG_INOUT        0x11
#define CMD_GET_VOLTAGE_ANALOG_INOUT   0x12
#define CMD_DIRECTION_DIG_PORT         0x13
#define CMD_SET_DIG_PORT_PIN           0x14
#define CMD_CONFIG_HARDWARE_SSC        0x20
#define CMD_RXTX_SPI_WORD              0x21
#define CMD_RxTx_Sici                  0x22
#define CMD_SAMPLE_RATE                0x30
#define CMD_CONFIG_CONT_RW             0x31
#define CMD_START_CONT_RW              0x32
#define CMD_STOP_CONT_RW               0x33
#define CMD_HIGHSPEED                  0x40
#define CMD_NORMALSPEED                0x41

#endif
