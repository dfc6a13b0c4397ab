/*
 * Builds byte frames for a device's text-and-binary command protocol and reads the status replies
 * to key writes. Every frame starts with the bytes 0x1B 0x1C and the ASCII text "& V1 ", followed
 * by a verb. The text verbs "do", "getval" and "setval" carry one or two quoted names before a
 * closing CR LF. The "getkey" and "setkey" verbs put CR LF straight after the verb and follow it
 * with binary level, key and length fields. Each builder sizes one result array from the private
 * static pieces at the end of the class, then copies the pieces in with a running offset;
 * CheckSetKeyStatus maps a setkey reply onto SetKeyStatus.
 */
using DorveNor;
using System;
using System.Text;

namespace DorveNor
{
    /// <summary>
    /// 公用指令集
    /// </summary>
    public class CommonCommand
    {
        /// <summary>
        /// Unlike the Do_ names below, this value already contains its own double quotes, and
        /// GetCommand_Do adds another pair around whatever it is given.
        /// </summary>
        public const string DO_dfu = "\"dfu\"";

        #region "DO"指令  
        /// <summary>
        /// The same prefix as Command_Begin_1 followed by Command_Begin_2, written as one string. A
        /// C# \x escape takes up to four hex digits, so the non-hex '&amp;' is what ends the second
        /// escape here.
        /// </summary>
        public const string Begin_CMD = "\x1B\x1C& V1 ";
        /// <summary>
        /// Names passed as strDoCommand to GetCommand_Do. Each is sent between double quotes, so
        /// the space inside names such as "clear_counter cut" stays part of the single quoted
        /// argument.
        /// </summary>
        public const string Do_reset_printer = "reset_printer";
        public const string Do_save_param_zone = "save_param_zone";
        public const string Do_cls_param = "cls_param";
        public const string Do_clr_param_zone = "clr_param_zone";
        public const string Do_bt_para_reset = "bt_para_reset";
        public const string Do_unlock_para = "unlock_para";
        public const string Do_enter_ota = "enter_ota";
        public const string Do_continue = "continue";
        public const string Do_locat_learn = "locat_learn";
        public const string Do_clear_counter_cut = "clear_counter cut";
        public const string Do_clear_counter_feed = "clear_counter feed";
        public const string Do_clear_counter_heat = "clear_counter heat";
        public const string Do_clear_counter_hour = "clear_counter hour";
        public const string Do_get_counter_cut = "get_counter cut";
        public const string Do_get_counter_feed = "get_counter feed";
        public const string Do_get_counter_heat = "get_counter heat";
        public const string Do_get_counter_hour = "get_counter hour";
        /// <summary>
        /// GetCommand_Do inserts its argument through a {0} format item, so the braces here are not
        /// expanded there. The placeholder must be filled with String.Format before the name is
        /// passed in, or it is sent literally.
        /// </summary>
        public const string Do_stamp = "stamp{0}";
        public const string Do_configguration_page = "configguration_page";
        public const string Do_restart_wifi = "restart_wifi";
        public const string Do_key_check = "key_check";
        public const string Do_lan_initialize = "lan_initialize";
        public const string Do_bt_enter_dfu = "bt_enter_dfu";
        public const string Do_bt_enter_ota = "bt_enter_ota";
        public const string Do_black_block = "black_block";
        public const string Do_factory_default = "factory_default";
        public const string Do_blackmark_learn = "blackmark_learn";
        public const string Do_fetch_learn = "fetch_learn";
        public const string Do_tph_r_detect = "tph_r_detect";
        public const string Do_rfid_calibrate = "rfid_calibrate";
        public const string Do_platen_sns_learn = "platen_sns_learn";
        public const string Do_display_interface = "display_interface";
        public const string Do_rfid_print = "rfid_print";
        public const string Do_label_learn = "label_learn";
        public const string Do_stripper_ad_learn = "stripper_ad_learn";
        public const string Do_error_message = "error_message";
        public const string Do_libs_version_info = "libs_version_info";
        #endregion

        #region "GetVal"指令 method

        /// <summary>
        /// Names passed as strParamKey to GetCommand_GetVal, or to GetCommand_SetVal with a value.
        /// They are sent as quoted text, not as numeric keys.
        /// </summary>
        public const string Param_printer_name = "printer_name";
        public const string Param_company = "company";
        public const string Param_serial_no = "serial_no";
        public const string Param_manufacture_date = "manufacture_date";
        public const string Param_temperature = "temperature";
        public const string Param_printer_version = "printer_version";
        public const string Param_manu_id = "manu_id";
        public const string Param_boot_version = "boot_version";
        public const string Param_cutter_line = "cutter_line";
        public const string Param_power_voltage = "power_voltage";
        public const string Param_paper_ad = "paper_ad";
        public const string Param_bat_ratio = "bat_ratio";
        public const string Param_cgversion = "cgversion";
        public const string Param_font_crc = "font_crc";
        public const string Param_param_crc = "param_crc";
        public const string Param_firmware_crc = "firmware_crc";
        public const string Param_fetch_study_state = "fetch_study_state";
        public const string Param_label_study_state = "label_study_state";
        public const string Param_buzzer_type = "buzzer_type";
        public const string Param_update_method = "update_method";
        public const string Param_offset = "offset";
        public const string Param_code_page = "code_page";
        public const string Param_temp_reg_vol = "temp_reg_vol";
        public const string Param_ack_printing_info = "ack_printing_info";
        public const string Param_custom_function = "custom_function";
        public const string Param_custom_close = "custom_close";
        public const string Param_shift = "shift";
        public const string Param_line_dot = "line_dot";
        public const string Param_ex_buzzer_error = "ex_buzzer_error";
        public const string Param_print_flash_3s = "print_flash_3s";
        public const string Param_cut_version = "cut_version";
        public const string Param_khmer_mode = "khmer_mode";
        public const string Param_paper_ad_threshold = "paper_ad_threshold";
        public const string Param_sns1_to_bm = "sns1_to_bm";
        public const string Param_fetch_voltage = "fetch_voltage";
        public const string Param_menu_logo = "menu_logo";
        public const string Param_print_width = "print_width";
        public const string Param_near_end_voltage = "near_end_voltage";
        public const string Param_display_language = "display_language";
        public const string Param_qr_version = "qr_version";
        public const string Param_max_speed = "max_speed";
        public const string Param_min_speed = "min_speed";
        public const string Param_full_cut_step = "full_cut_step";
        public const string Param_operating_display = "operating_display";
        public const string Param_hw_str = "hw_str";
        public const string Param_rfid_version = "rfid_version";
        public const string Param_rfid_rssi = "rfid_rssi";
        public const string Param_rfid_rssi_level = "rfid_rssi_level";
        public const string Param_rfid_power_level = "rfid_power_level";
        public const string Param_rfid_wr = "rfid_wr";
        public const string Param_temp = "temp";
        public const string Param_platen_sns_vol = "platen_sns_vol";
        public const string Param_near_end_state = "near_end_state";
        /// <summary>
        /// This name contains a space, which is kept inside the quotes that GetCommand_GetVal
        /// writes around it.
        /// </summary>
        public const string Param_fetch_sns = "fetch sns";
        public const string Param_glint_delay_times = "glint_delay_times";
        public const string Param_buzzer_control = "buzzer_control";
        public const string Param_buzzer_volume = "buzzer_volume";
        public const string Param_led_control = "led_control";
        public const string Param_cutter_feed = "cutter_feed";
        public const string Param_utility = "utility";
        public const string Param_ppl = "ppl";
        public const string Param_font_set = "font_set";
        public const string Param_stickers_times = "stickers_times"; 
        public const string Param_pack_length = "pack_length";
        public const string Param_pic_start_pos = "pic_start_pos";
        public const string Param_rfid_reprint_id = "rfid_reprint_id";
        public const string Param_rfid_task_id = "rfid_task_id";
        public const string Param_queue_print = "queue_print";
        public const string Param_auto_wifi = "auto_wifi";
        public const string Param_locat_learn_param = "locat_learn_param";
        public const string Param_label_locat_param = "label_locat_param";
        public const string Param_receipt_locat_param = "receipt_locat_param";
        public const string Param_unicode_in = "unicode_in";
        public const string Param_viet_mode = "viet_mode";
        public const string Param_arabic_mode = "arabic_mode";
        public const string Param_lao_mode = "lao_mode";
        public const string Param_bt_port = "bt_port";
        public const string Param_wifi_port = "wifi_port";
        public const string Param_bt435_port = "bt435_port";
        public const string Param_bm_param_WIE = "bm_param_WIE";
        public const string Param_epson_opos = "epson_opos";

        public const string Param_paper_voltage = "paper_voltage";
        public const string Param_ribbon_voltage = "ribbon_voltage";
        public const string Param_bt_get_version = "bt_get_version";
        public const string Param_buffree_size = "buffree_size";
        public const string Param_locate_voltage = "locate_voltage";
        public const string Param_paper_sns_valid_level = "paper_sns_valid_level";
        public const string Param_paper_len = "paper_len";
        public const string Param_bt_svcmask = "bt_svcmask";
        public const string Param_alarmtemp = "alarmtemp";
        public const string Param_bt_multiconn = "bt_multiconn";
        public const string Param_bt_randomaddr = "bt_randomaddr";
        public const string Param_paper_type = "paper_type";
        public const string Param_voltage_waring = "voltage_waring";
        public const string ZZZGETMACH = "ZZZGETMACH";
        public const string ZZZSETMACH = "ZZZSETMACH";
        #endregion

        #region "SetKey"指令 ParaKey

        /// <summary>
        /// Numeric keys for GetCommand_GetKey and GetCommand_SetKey, sent as two bytes. They are
        /// grouped by hundreds: 1–6, 100–140, 200–244, 300–323 and 400–448. Every value fits in a
        /// ushort.
        /// </summary>
        public const ushort ParaKey_sn_number = 1;
        public const ushort ParaKey_board_id = 2;
        public const ushort ParaKey_manu_name = 3;
        public const ushort ParaKey_printer_name = 4;
        public const ushort ParaKey_board_version = 5;
        public const ushort ParaKey_assets_id = 6;

        /// <summary>
        /// The 100 block.
        /// </summary>
        public const ushort ParaKey_dhcpenable = 100;
        public const ushort ParaKey_ipaddr = 101;
        public const ushort ParaKey_subnetmask = 102;
        public const ushort ParaKey_gateway = 103;
        public const ushort ParaKey_bt_name = 104;
        public const ushort ParaKey_bt_pwd = 105;
        public const ushort ParaKey_bt_pwd_require = 106;
        public const ushort ParaKey_bt_mac = 107;
        public const ushort ParaKey_uart_baudrate = 108;
        public const ushort ParaKey_uart_parity = 109;
        public const ushort ParaKey_uart_stopbits = 110;
        public const ushort ParaKey_uart_databits = 111;
        public const ushort ParaKey_uart_flow_mode = 112;
        public const ushort ParaKey_eth_mac = 113;
        public const ushort ParaKey_usb_interface_select = 114;
        public const ushort ParaKey_bt_support_weixin = 115;
        public const ushort ParaKey_bt_name_backup = 116;
        public const ushort ParaKey_bt_name_changeable = 117;
        public const ushort ParaKey_bt_multiconn = 118;
        public const ushort ParaKey_bt_svcmask = 119;
        public const ushort ParaKey_wifi_mode = 120;
        public const ushort ParaKey_wifi_pwd_require = 121;
        public const ushort ParaKey_wifi_ap_ssid = 122;
        public const ushort ParaKey_wifi_ap_pwd = 123;
        public const ushort ParaKey_wifi_sta_ssid = 124;
        public const ushort ParaKey_wifi_sta_pwd = 125;
        public const ushort ParaKey_wifi_channel = 126;
        public const ushort ParaKey_bt_version = 127;
        public const ushort ParaKey_wifi_ap_ip = 128;
        public const ushort ParaKey_wifi_sta_ip = 129;
        public const ushort ParaKey_wifi_dhcp_enable = 130;
        public const ushort ParaKey_eth_switch = 131;
        public const ushort ParaKey_wifi_switch = 132;
        public const ushort ParaKey_wifi_gatew = 133;
        public const ushort ParaKey_wifi_netmask = 134;
        public const ushort ParaKey_tcpserver_ipaddr = 135;
        public const ushort ParaKey_tcpserver_port = 136;
        public const ushort ParaKey_com_port_select = 137;
        public const ushort ParaKey_bt_switch = 138;
        public const ushort ParaKey_bt_class_of_devic = 139;
        public const ushort ParaKey_bt_ble_pwd_require = 140;

        /// <summary>
        /// The 200 block. The 300 values that follow start at ParaKey_chinese_mode without a
        /// separating blank line.
        /// </summary>
        public const ushort ParaKey_ad_paper_in = 200;
        public const ushort ParaKey_mark_width = 201;
        public const ushort ParaKey_print_speed = 202;
        public const ushort ParaKey_print_density = 203;
        public const ushort ParaKey_print_width = 204;
        public const ushort ParaKey_cut_mode = 205;
        public const ushort ParaKey_paper_mode = 206;
        public const ushort ParaKey_position_to_print = 207;
        public const ushort ParaKey_position_to_cut = 208;
        public const ushort ParaKey_power_on_action = 209;
        public const ushort ParaKey_max_feed_length = 210;
        public const ushort ParaKey_locat_res_index = 211;
        public const ushort ParaKey_locat_pwm_ratio = 212;
        public const ushort ParaKey_cut_enable = 213;
        public const ushort ParaKey_auto_line_feed = 214;
        public const ushort ParaKey_feed_after_cover_in = 215;
        public const ushort ParaKey_print_resolution = 216;
        public const ushort ParaKey_autocutting_closing_cover = 217;
        public const ushort ParaKey_autocutting_power_on = 218;
        public const ushort ParaKey_cut_buzzer_enable = 219;
        public const ushort ParaKey_receipt_pwm_ratio = 220;
        public const ushort ParaKey_paper_length = 221;
        public const ushort ParaKey_front_sns_ad = 222;
        public const ushort ParaKey_heat_table_index = 223;
        public const ushort ParaKey_pre_feed_line = 224;
        public const ushort ParaKey_locat_pwm_ratio_1 = 225;
        public const ushort ParaKey_paper_ad = 226;
        public const ushort ParaKey_mark_length = 227;
        public const ushort ParaKey_paper_black_ad = 228;
        public const ushort ParaKey_paper_receipt_ad = 229;
        public const ushort ParaKey_black_position = 230;
        public const ushort ParaKey_paper_length_receipt = 231;
        public const ushort ParaKey_cut_after_cover_in = 232;
        public const ushort ParaKey_paper_reduce_mode = 233;
        public const ushort ParaKey_feed_after_power_on = 234;
        public const ushort ParaKey_maxspeed = 235;
        public const ushort ParaKey_reprint_enable = 236;
        public const ushort ParaKey_fetch_pwm_ratio = 237;
        public const ushort ParaKey_paper_width = 238;
        public const ushort ParaKey_paper_holder_width = 239;
        public const ushort ParaKey_heat_time_ratio = 240;
        public const ushort ParaKey_act_after_cover_in = 241;
        public const ushort ParaKey_sns_switch = 242;
        public const ushort ParaKey_cutter_dis_offset = 243;
        public const ushort ParaKey_feed_after_print = 244;
        public const ushort ParaKey_chinese_mode = 300;
        public const ushort ParaKey_character_code_page = 301;
        public const ushort ParaKey_international_character = 302;
        public const ushort ParaKey_select_encode = 303;
        public const ushort ParaKey_arabic_print_mode = 304;
        public const ushort ParaKey_excessive_top_margin = 305;
        public const ushort ParaKey_excessive_bottom_margin = 306;
        public const ushort ParaKey_ratio_of_line_spacing = 307;
        public const ushort ParaKey_ratio_of_line_feeds = 308;
        public const ushort ParaKey_ratio_of_barcode_height = 309;
        public const ushort ParaKey_viet_print_mode = 310;
        public const ushort ParaKey_farsi_mode = 311;
        public const ushort ParaKey_prn_protocol = 312;
        public const ushort ParaKey_print_mode = 313;
        public const ushort ParaKey_page_rotation = 314;
        public const ushort ParaKey_prn_y_offset = 315;
        public const ushort ParaKey_prn_x_offset = 316;
        public const ushort ParaKey_zpl_tilde_char = 317;
        public const ushort ParaKey_zpl_caret_char = 318;
        public const ushort ParaKey_zpl_limit_char = 319;
        public const ushort ParaKey_lao_mode = 320;
        public const ushort ParaKey_khmer_mode = 321;
        public const ushort ParaKey_character_code_page_big = 322;
        public const ushort ParaKey_page_mirror = 323;

        /// <summary>
        /// The 400 block, which continues through ParaKey_dc_cutter_delay_ms.
        /// </summary>
        public const ushort ParaKey_suspend_time = 400;
        public const ushort ParaKey_power_off_time = 401;
        public const ushort ParaKey_menu_language = 402;
        public const ushort ParaKey_buzzer_enable = 403;
        public const ushort ParaKey_buzzer_volum = 404;
        public const ushort ParaKey_customer_id = 405;
        public const ushort ParaKey_force_customer_id = 406;
        public const ushort ParaKey_agency_id = 407;
        public const ushort ParaKey_is_binded = 408;
        public const ushort ParaKey_customer_country = 409;
        public const ushort ParaKey_take_paper_detect_enable = 410;
        public const ushort ParaKey_rabbon_ad = 411;
        public const ushort ParaKey_epson_opos_flag = 412;
        public const ushort ParaKey_sys_password = 413;
        public const ushort ParaKey_backlight = 414;
        public const ushort ParaKey_continue_mode_disable = 415;
        public const ushort ParaKey_rm_motor_enable = 416;
        public const ushort ParaKey_take_paper_detect_ad = 417;
        public const ushort ParaKey_utf8_decode_enable = 418;
        public const ushort ParaKey_auto_rec_paper_enable = 419;
        public const ushort ParaKey_screen_flash = 420;
        public const ushort ParaKey_time_sync = 421;
        public const ushort ParaKey_operation_mode = 422;
        public const ushort ParaKey_key_sound = 423;
        public const ushort ParaKey_time_mode = 424;
        public const ushort ParaKey_notice_note = 425;
        public const ushort ParaKey_tomato_work = 426;
        public const ushort ParaKey_tomato_break = 427;
        public const ushort ParaKey_alarm_delay = 428;
        public const ushort ParaKey_alarm_delay_enable = 429;
        public const ushort ParaKey_tomato_count = 430;
        public const ushort ParaKey_bells_type = 431;
        public const ushort ParaKey_alarm_bells_type = 432;
        public const ushort ParaKey_setting_lock = 433;
        public const ushort ParaKey_media_sensor = 434;
        public const ushort ParaKey_power_off_alarm = 435;
        public const ushort ParaKey_auto_form_switch = 436;
        public const ushort ParaKey_customer_encode = 437;
        public const ushort ParaKey_top_to_rfid = 438;
        public const ushort ParaKey_reference_voltage = 439;
        public const ushort ParaKey_seclected_filename = 440;
        public const ushort ParaKey_status_upload_byBT_switch = 441;
        public const ushort ParaKey_min_QRversion_ch = 442;
        public const ushort ParaKey_private_key = 443;
        public const ushort ParaKey_paper_near_end_enable = 444;
        public const ushort ParaKey_tph_type_switch = 445;
        public const ushort ParaKey_ribbon_manu_id = 446;
        public const ushort ParaKey_scan_type = 447;

        public const ushort ParaKey_dc_cutter_delay_ms = 448;
        #endregion 


        /// <summary>
        /// Turns a hex string such as "1B 1C" into bytes. The spaces are removed first, giving
        /// "1B1C", and the result is { 0x1B, 0x1C }. A null string throws before anything else
        /// runs.
        /// </summary>
        public static byte[] Hex2Byte(string strHex)
        {
            strHex = strHex.Replace(" ", "");
            // The integer division drops an unpaired last digit. For "ABC" the array has length 1,
            // and the result is { 0xAB } with the trailing "C" ignored.
            byte[] byteHex = new byte[strHex.Length / 2];
            for (int i = 0; i < byteHex.Length; i++)
            {
                // NumberStyles.HexNumber accepts upper- or lower-case digits. Any other character
                // in a pair, such as a tab left after the space removal, makes Byte.Parse throw
                // FormatException.
                byteHex[i] = Byte.Parse(strHex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return byteHex;
        }

        /// <summary>
        /// Builds a "do" frame with no binary payload. For Do_reset_printer the result is 0x1B
        /// 0x1C, then `&amp; V1 do "reset_printer"`, then 0x0D 0x0A. That totals 2 + 5 + 2 + 16 + 2
        /// = 27 bytes.
        /// </summary>
        public static byte[] GetCommand_Do(string strDoCommand)
        {
            // The leading space separates the verb from the quoted name, because Command_Do itself
            // ends without one. The name is inserted as is, with no escaping of quotes inside it.
            byte[] byteDoCommand = System.Text.Encoding.UTF8.GetBytes(String.Format(" \"{0}\"", strDoCommand));

            // The array is sized exactly from the five pieces, so adding or reordering a piece
            // means changing both this sum and the copy sequence below. Otherwise Array.Copy
            // throws or the tail stays zero.
            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_Do.Length + byteDoCommand.Length + Command_End.Length;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_Do, 0, byteCommand, nOffset, Command_Do.Length);
            nOffset += Command_Do.Length;

            Array.Copy(byteDoCommand, 0, byteCommand, nOffset, byteDoCommand.Length);
            nOffset += byteDoCommand.Length;

            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            // nOffset now equals nLen; the last increment only keeps the pattern uniform.
            return byteCommand;
        }

        /// <summary>
        /// Same frame as the one-argument overload, with byteDoParam appended raw after the CR LF.
        /// No length field or separator is added, so the receiver must know how long the payload
        /// is. An empty array gives the same bytes as the other overload, and a null one throws
        /// when its Length is read.
        /// </summary>
        public static byte[] GetCommand_Do(string strDoCommand, byte[] byteDoParam)
        {
            byte[] byteDoCommand = System.Text.Encoding.UTF8.GetBytes(String.Format(" \"{0}\"", strDoCommand));

            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_Do.Length + byteDoCommand.Length + Command_End.Length + byteDoParam.Length;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_Do, 0, byteCommand, nOffset, Command_Do.Length);
            nOffset += Command_Do.Length;

            Array.Copy(byteDoCommand, 0, byteCommand, nOffset, byteDoCommand.Length);
            nOffset += byteDoCommand.Length;

            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            // The payload is the only part placed after the line terminator, so the text header
            // can be read as a complete line before the binary data.
            Array.Copy(byteDoParam, 0, byteCommand, nOffset, byteDoParam.Length);
            nOffset += byteDoParam.Length;

            return byteCommand;
        }

        /// <summary>
        /// Builds a "getkey" request. The header text has no quoted argument, and the binary tail
        /// is one level byte, the key as two bytes and one length byte. For level 1, key 202 and
        /// length 4 on a little-endian machine, the tail is 0D 0A 01 CA 00 04, and the frame is 2 +
        /// 5 + 6 + 2 + 1 + 2 + 1 = 19 bytes.
        /// </summary>
        public static byte[] GetCommand_GetKey(byte byteParaLevel, ushort intParaKey, byte byteParaLength)
        {
            // BitConverter uses the machine's byte order, so the order of the two key bytes on the
            // wire follows the host. On little-endian hosts the low byte comes first.
            byte[] byteParaKey = BitConverter.GetBytes(intParaKey);

            // The literal 1s are the level byte and the length byte that surround the key.
            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_GetKey.Length + Command_End.Length + 1 + byteParaKey.Length + 1;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_GetKey, 0, byteCommand, nOffset, Command_GetKey.Length);
            nOffset += Command_GetKey.Length;

            // CR LF comes straight after "getkey", with no space, so the binary fields follow the
            // terminated text line.
            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            byteCommand[nOffset] = byteParaLevel;
            nOffset += 1;

            Array.Copy(byteParaKey, 0, byteCommand, nOffset, byteParaKey.Length);
            nOffset += byteParaKey.Length;

            // byteParaLength is sent as given; nothing here checks it against the key.
            byteCommand[nOffset] = byteParaLength;
            nOffset += 1;

            return byteCommand;
        }


        /// <summary>
        /// Builds a "setkey" frame: the same header and level/key layout as GetCommand_GetKey, then
        /// a count byte and the value bytes. The reply to it is read with
        /// CheckSetKeyStatus(intParaKey, ...).
        /// </summary>
        public static byte[] GetCommand_SetKey(byte byteParaLevel, ushort intParaKey, byte[] byteParaValue)
        {
            byte[] byteParaKey = BitConverter.GetBytes(intParaKey);

            // The extra 1s are the level byte and the count byte, and byteParaValue.Length adds
            // the value itself. A null value throws here.
            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_SetKey.Length + Command_End.Length + 1 + byteParaKey.Length + 1 + byteParaValue.Length;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_SetKey, 0, byteCommand, nOffset, Command_SetKey.Length);
            nOffset += Command_SetKey.Length;

            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            byteCommand[nOffset] = byteParaLevel;
            nOffset += 1;

            Array.Copy(byteParaKey, 0, byteCommand, nOffset, byteParaKey.Length);
            nOffset += byteParaKey.Length;

            // The count is one byte. For values longer than 255 bytes the cast keeps only the low
            // eight bits, for example 256 becomes 0, while all of the value bytes are still copied
            // after it.
            byteCommand[nOffset] = (byte)byteParaValue.Length;
            nOffset += 1;

            Array.Copy(byteParaValue, 0, byteCommand, nOffset, byteParaValue.Length);
            nOffset += byteParaValue.Length;

            return byteCommand;
        }

        /// <summary>
        /// Reads a three-byte setkey reply: the two key bytes echoed back, then one status byte.
        /// For key 202 on a little-endian host, { 0xCA, 0x00, 0x04 } passes the key check and
        /// returns NeedRestart.
        /// </summary>
        public static SetKeyStatus CheckSetKeyStatus(ushort intParaKey, byte[] byteResultData)
        {
            // Checking the length first keeps the indexed reads below in range. A null or wrongly
            // sized reply becomes LengthError instead of an exception.
            if (byteResultData == null || byteResultData.Length != 3)
                return SetKeyStatus.LengthError;

            // The key is decoded with the same host byte order GetCommand_SetKey used to encode
            // it, so a reply that echoes the key bytes in that order compares equal.
            UInt16 intValueKey = BitConverter.ToUInt16(byteResultData, 0);
            if (intValueKey != intParaKey)
                return SetKeyStatus.KeyError;

            // A byte is 0–255, so only the non-negative members (0 to 4) can ever match. The
            // negative members are results this method produces itself, never values decoded from
            // the reply.
            foreach (SetKeyStatus status in Enum.GetValues(typeof(SetKeyStatus)))
            {
                if (byteResultData[2] == (int)status)
                    return status;
            }

            // A status byte above 4 has no matching member and is reported as ValueError.
            return SetKeyStatus.ValueError;
        }

        /// <summary>
        /// Reads a one-byte reply that holds only the status code, with no key echo. The same
        /// mapping applies: 0–4 map to their members, any other byte gives ValueError, and null or
        /// any other length gives LengthError.
        /// </summary>
        public static SetKeyStatus CheckSetKeyStatus(byte[] byteResultData)
        {
            if (byteResultData == null || byteResultData.Length != 1)
                return SetKeyStatus.LengthError;

           
            // The member order returned by Enum.GetValues doesn't affect the result, because each
            // value appears only once.
            foreach (SetKeyStatus status in Enum.GetValues(typeof(SetKeyStatus)))
            {
                if (byteResultData[0] == (int)status)
                    return status;
            }

            return SetKeyStatus.ValueError;
        }

        /// <summary>
        /// Builds a "getval" request for a text parameter name. For Param_temp the text between the
        /// prefix and CR LF is `&amp; V1 getval "temp"`. The layout matches GetCommand_Do with a
        /// different verb.
        /// </summary>
        public static byte[] GetCommand_GetVal(string strParamKey)
        {
            // UTF-8 is fixed here, whereas GetCommand_SetVal lets the caller choose the encoding.
            byte[] byteParamKey = System.Text.Encoding.UTF8.GetBytes(String.Format(" \"{0}\"", strParamKey));

            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_GetVal.Length + byteParamKey.Length + Command_End.Length;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_GetVal, 0, byteCommand, nOffset, Command_GetVal.Length);
            nOffset += Command_GetVal.Length;

            Array.Copy(byteParamKey, 0, byteCommand, nOffset, byteParamKey.Length);
            nOffset += byteParamKey.Length;

            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            return byteCommand;
        }

        /// <summary>
        /// Builds a "setval" frame carrying the name and the value as two quoted strings. For key
        /// "offset" and value "8" the text is `&amp; V1 setval "offset" "8"` followed by CR LF.
        /// </summary>
        public static byte[] GetCommand_SetVal(Encoding encoding, string strParamKey, string strParamValue)
        {
            // The supplied encoding applies to both the name and the value, while the prefix and
            // verb stay UTF-8. A null encoding throws, and quotes inside either string are written
            // through unescaped.
            byte[] byteParamKV = encoding.GetBytes(String.Format(" \"{0}\" \"{1}\"", strParamKey, strParamValue));

            // The length is taken from the encoded bytes, not the string length, so multi-byte
            // characters in the value are counted correctly.
            int nLen = Command_Begin_1.Length + Command_Begin_2.Length + Command_SetVal.Length + byteParamKV.Length + Command_End.Length;
            int nOffset = 0;
            byte[] byteCommand = new byte[nLen];

            Array.Copy(Command_Begin_1, 0, byteCommand, nOffset, Command_Begin_1.Length);
            nOffset += Command_Begin_1.Length;

            Array.Copy(Command_Begin_2, 0, byteCommand, nOffset, Command_Begin_2.Length);
            nOffset += Command_Begin_2.Length;

            Array.Copy(Command_SetVal, 0, byteCommand, nOffset, Command_SetVal.Length);
            nOffset += Command_SetVal.Length;

            Array.Copy(byteParamKV, 0, byteCommand, nOffset, byteParamKV.Length);
            nOffset += byteParamKV.Length;

            Array.Copy(Command_End, 0, byteCommand, nOffset, Command_End.Length);
            nOffset += Command_End.Length;

            return byteCommand;

        }

        /// <summary>
        /// The shared frame pieces read by every builder. They are static field initializers, so
        /// the type initializer sets them before any static method above first runs, even though
        /// they appear later in the class.
        /// </summary>
        private static byte[] Command_Begin_1 = { 0x1B, 0x1C };
        /// <summary>
        /// Together with Command_Begin_1, these five bytes form the same prefix as Begin_CMD. The
        /// trailing space is why each verb follows it directly.
        /// </summary>
        private static byte[] Command_Begin_2 = System.Text.Encoding.UTF8.GetBytes("& V1 ");
        /// <summary>
        /// CR LF, which closes the text part of every frame.
        /// </summary>
        private static byte[] Command_End = { 0x0D, 0x0A };

        /// <summary>
        /// The verbs carry no spaces of their own. The "do", "getval" and "setval" builders add a
        /// leading space to their argument, and the key builders go straight to Command_End.
        /// </summary>
        private static byte[] Command_Do = System.Text.Encoding.UTF8.GetBytes("do");

        private static byte[] Command_GetKey = System.Text.Encoding.UTF8.GetBytes("getkey");

        private static byte[] Command_SetKey = System.Text.Encoding.UTF8.GetBytes("setkey");

        private static byte[] Command_GetVal = System.Text.Encoding.UTF8.GetBytes("getval");

        
        private static byte[] Command_SetVal = System.Text.Encoding.UTF8.GetBytes("setval");

    }

    /// <summary>
    /// The negative members are produced locally by CheckSetKeyStatus for malformed replies.
    /// Members 0–4 are matched against the device's status byte, so their numbers must stay equal
    /// to the codes the device sends.
    /// </summary>
    public enum SetKeyStatus { 
        ValueError = -3,//值错误
        LengthError = -2,//长度错误
        KeyError = -1,//KEY错误

        /// <summary>
        /// The first of the codes that can come back from the device; any status byte outside 0–4
        /// is reported as ValueError instead.
        /// </summary>
        Successful = 0,//成功
        Failed = 1,//失败
        Unauthorized = 2,//未授权
        Nonexistent = 3,//不存在
        NeedRestart = 4,//需要重启
    }
}
