/*
 * Event data carrying a device number and a record time, published through the event bus.
 */
using System;

namespace Zalvotia.Ics.Face.Records.Etos;

public class FaceRecordEto
{
    public string DeviceNo { get; set; } = "";

    public DateTime RecordTime { get; set; }
}
