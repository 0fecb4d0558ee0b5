/*
 * Holds a read-only snapshot of controller status: clock time, firmware and library version
 * strings, and RAM and flash capacity. The constructor derives everything once. It combines the
 * separate date and time structures into one DateTime, and turns each memory pair of total and
 * free bytes into a whole free percentage. The used figures are computed on each read, from those
 * stored totals and percentages.
 */
using System;
using System.Runtime.CompilerServices;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    class ControllerSystemInfo : IControllerSystemInfo
    {
        DateTime controllerDateTime_;
        string firmwareVersion_;
        string libraryVersion_;
        int ramPercentFree_;
        int flashPercentFree_;
        ulong ramTotalBytes_;
        ulong ramBytesFree_;
        ulong flashTotalBytes_;
        ulong flashBytesFree_;

        public ControllerSystemInfo(SystemDate controllerDate, SystemTime controllerTime, string firmwareVersion,
            ulong ramTotalBytes, ulong ramBytesFree, ulong flashTotalBytes, ulong flashBytesFree, string libraryVersion)
        {
            // new DateTime throws ArgumentOutOfRangeException if the controller reports an
            // impossible date or time, so construction fails rather than storing a bad clock.
            ConvertDate(controllerTime, controllerDate);
            firmwareVersion_ = firmwareVersion;
            libraryVersion_ = libraryVersion;
            SetupBytesFree(true, ramTotalBytes, ramBytesFree);
            SetupBytesFree(false, flashTotalBytes, flashBytesFree);
        }

        public DateTime ControllerDateTime
        {
            get { return controllerDateTime_; }
        }

        public string FirmwareVersion
        {
            get { return firmwareVersion_; }
        }

        public string LibraryVersion
        {
            get { return libraryVersion_; }
        }

        public int RamPercentFree
        {
            get { return ramPercentFree_; }
        }

        public int RamPercentUsed
        {
            // Derived from the already rounded free percentage, so free plus used is always
            // exactly 100.
            get { return 100-ramPercentFree_; }
        }

        public int FlashPercentFree
        {
            get { return flashPercentFree_; }
        }

        public int FlashPercentUsed
        {
            get { return 100 - flashPercentFree_; }
        }

        public ulong FlashBytesFree
        {
            get { return flashBytesFree_; }
        }

        public ulong FlashBytesUsed
        {
            get { return flashTotalBytes_ - flashBytesFree_; }
        }

        public ulong RamBytesFree
        {
            get { return ramBytesFree_; }
        }

        public ulong RamBytesUsed
        {
            get { return ramTotalBytes_ - ramBytesFree_; }
        }

        void ConvertDate(SystemTime time, SystemDate date)
        {
            controllerDateTime_ = new DateTime(date.year, date.month, date.day, time.hour, time.minute, time.second);
        }

        /// <summary>
        /// The ratio is rounded to two decimals and then scaled, so the percentage is a whole
        /// number. For example, 1 free of 3 total gives 0.333…, which rounds to 0.33 and is stored
        /// as 33. 300 free of 1000 gives 0.3, stored as 30. The ram flag picks which set of three
        /// fields receives the total, the free bytes and the percentage.
        /// </summary>
        void SetupBytesFree(bool ram, ulong total, ulong free)
        {
            double percent = (double)free / (double)total;
            percent = Math.Round(percent, 2);
            if (ram)
            {
                ramPercentFree_ = (int)Math.Round(percent * 100);
                ramTotalBytes_ = total;
                ramBytesFree_ = free;
            }
            else
            {
                flashPercentFree_ = (int)Math.Round(percent * 100);
                flashTotalBytes_ = total;
                flashBytesFree_ = free;
            }
        }
    }
}
