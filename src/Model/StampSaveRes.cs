/*
 * Holds a stamp-save response with every field as a string: order and confirmation numbers, stamp
 * counts, user name, a text field, and stat as the result code.
 */
using System;

namespace CyroTo.Model
{
    /*
     {
        "orderno" : "",
        "confno" : "",
        "stampcnt" : "",
        "stat" : "0000",//성공 나머지 실패
        "tstampcnt": "",
        "username" : "",
        "tinfo" : ""
    }
    */
    public class StampSaveRes
    {

        public String tinfo { get; set; }
        public String username { get; set; }
        public String orderno { get; set; }
        public String confno { get; set; }
        public String stampcnt { get; set; }
        public String tstampcnt { get; set; }
        public String stat { get; set; }
    }
  
}
