// A caller's part: adds two channels through the library and prints what GetChannelMaster gives
// back (the channel master, filtered by EBUZZ_ALLOWED_CHANNEL in App.config).
using System;
using System.Data;
using eBuzzBL;

const string strAdminConnection = "eBuzzAdmin";
Master.UpdateChannelMaster(strAdminConnection, 0, "SMS", "Text messages", false, true, "example", 4);
Master.UpdateChannelMaster(strAdminConnection, 0, "EMAIL", "Mails", false, true, "example", 2);
foreach (DataRow drChannel in Master.GetChannelMaster(strAdminConnection, 0, 1).Rows)
{
    Console.WriteLine(drChannel["nChannelId"] + " " + drChannel["sChannelName"] + ": " + drChannel["sChannelDesc"]);
}
