/*
 * Packs a date and a time into one 64-bit value and unpacks it again. The date is stored in the
 * low 32 bits and the time in the high 32 bits, and each half is handled by CommDate and CommTime.
 */
using System;

public class CommDateTime {
    public CommDate commDate;
    public CommTime commTime;

    public CommDateTime() {
        commDate = new CommDate();
        commTime = new CommTime();
    }

    public CommDateTime(ulong datetime) {
        commDate = new CommDate((uint)(datetime & 0xFFFFFFFF));
        commTime = new CommTime((uint)((datetime >> 32) & 0xFFFFFFFF));
    }

    public CommError.Type parse(ulong datetime) {
        CommError.Type ret = CommError.Type.COMM_NO_ERROR;
        uint date = (uint)(datetime & 0xFFFFFFFF);
        uint time = (uint)((datetime >> 32) & 0xFFFFFFFF);
        // The date is parsed first. If it fails, its error is returned straight away and commTime
        // keeps its previous value.
        ret = commDate.parse(date);
        if (ret != CommError.Type.COMM_NO_ERROR) {
            return ret;
        }
        ret = commTime.parse(time);
        return ret;
    }

    public void toDateTime(out ulong datetime) {
        uint date = 0;
        uint time = 0;
        commDate.toDate(out date);
        commTime.toTime(out time);
        datetime = date | ((UInt64)time << 32);
    }

    public bool isValid() {
        return commDate.isValid() && commTime.isValid();
    }
}
