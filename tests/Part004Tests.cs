using System;
using System.ComponentModel;
using System.Diagnostics;
using Dial.Ralneren;
using Xunit;

namespace Tests
{
    public class Part004Tests
    {
        [Fact]
        public void IsRunningWhileTheHostRuns()
        {
            using (Process host = Process.Start(TestPaths.RalnerenHost))
            {
                try
                {
                    Assert.True(RalneRenProgram.IsRunning());
                    Assert.True(RalneRenProgram.IsRunning(false));
                }
                finally
                {
                    host.Kill();
                    host.WaitForExit();
                }
            }

            // without a host (unless another one runs on this machine): false, and a start of
            // "RalneRen.exe" that fails is thrown only with error handling
            if (Process.GetProcessesByName("Ralneren").Length == 0)
            {
                Assert.False(RalneRenProgram.IsRunning());
                Assert.False(RalneRenProgram.IsRunning(false));
                Assert.True(RalneRenProgram.IsRunning(true, false));
                Assert.Throws<Win32Exception>(() => RalneRenProgram.IsRunning(true, true));
            }
        }

        [Fact]
        public void TimeStampsAndColoursAreConverted()
        {
            // the time-stamp is the date in hexadecimal digits: 0xYYYYMMDD
            Assert.Equal(0x20240315, RalnerenUldHelper.GetTimeStamp(new DateTime(2024, 3, 15, 13, 45, 0)));
            Assert.Equal(0x19991231, RalnerenUldHelper.GetTimeStamp(new DateTime(1999, 12, 31)));

            // OLE colours are 0xBBGGRR
            Assert.Equal(0x563412, RalnerenUldHelper.GetOleColour(0x12, 0x34, 0x56));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, RalnerenUldHelper.GetRgbColour(0x563412));
            Assert.Equal(new byte[] { 255, 0, 0 }, RalnerenUldHelper.GetRgbColour(RalnerenUldHelper.GetOleColour(255, 0, 0)));
        }
    }
}
