/*
 * Byte-sized codes for area kinds and their states, from 0x00 to 0x14. Casting 0x0B or 0x0C gives
 * a value with no name.
 */
namespace QUAVOVIK.Teldabex.Logic.Targets;

public enum AreaTargetStatus : byte
{
    Disable = 0x00,
    KeepOut_Okay = 0x01,
    Side_Screen_Safety_Left_No_Detection = 0x02,
    Side_Screen_Safety_Left_Detection = 0x03,
    Safety_No_Detection = 0x04,
    Safety_Detection = 0x05,
    Push_Button_1_No_Detection = 0x06,
    Push_Button_1_Detection = 0x07,
    Side_Screen_Safety_Right_No_Detection = 0x08,
    Side_Screen_Safety_Right_Detection = 0x09,
    Side_Screen_Safety_Right_Object = 0x0A,
    // 0x0B & 0x0C unused
    Safety_Object = 0x0D,
    Side_Screen_Safety_Left_Object = 0x0E,
    Push_Button_2_No_Detection = 0x0F,
    Push_Button_2_Detection = 0x10,
    Push_Button_3_No_Detection = 0x11,
    Push_Button_3_Detection = 0x12,
    Push_Button_4_No_Detection = 0x13,
    Push_Button_4_Detection = 0x14
}
