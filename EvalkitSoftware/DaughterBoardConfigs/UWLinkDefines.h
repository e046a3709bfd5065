/* Command codes of the UWLink firmware */
#ifndef UWLINKDEFINES_H
#define UWLINKDEFINES_H

#define CMD_GET_FIRMWARE_VERSION       0x01
#define CMD_GET_ERROR                  0x02
#define CMD_SHUTDOWN                   0x03

#endif
