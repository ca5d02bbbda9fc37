// Part of the PSCom server stand-in: the reservation requests of PSComSUClient (verb RESERVATION: a type code, two
// strings, seven integers), done on an in-memory list of reservations. A scheduled reservation is an active session
// from its start for its duration, a finished one after.
namespace PSComServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using ElteLix.Com;

    public class ReservationService
    {
        // The type codes of ElteLix.Uniprint.BaseComClient.PSComClient.
        private const byte OnLine = 1, CancelQueued = 2, CancelSession = 3, CancelScheduled = 4, CheckPermissions = 5,
            GetActiveSessions = 6, GetAvailableStartTimes = 7, GetComputerGroupAccessTimes = 8, GetFinishedSessions = 9,
            GetGroupPcTypes = 10, GetReservationDetail = 11, ListUserScheduled = 12, MakeQueued = 13, MakeScheduled = 14;

        private static readonly string[] Columns = { "reservation_id", "logon_id", "pc_group_id", "pc_type_id", "pc", "start_time", "duration", "priority", "queued" };

        public class Reservation
        {
            public int Id, PcGroupId, PcTypeId, Duration, Priority;
            public string LogOnId, Pc;
            public DateTime Start;
            public bool Queued;

            public DateTime End { get { return Start.AddMinutes(Duration); } }
        }

        private readonly List<Reservation> reservations = new List<Reservation>();
        private int nextId = 1;

        public bool IsOnLine { get; private set; }

        public string Handle(PSComDecodePacket packet)
        {
            byte type = packet.NextUInteger8();
            string first = Encoding.UTF8.GetString(packet.NextBinary());
            string second = Encoding.UTF8.GetString(packet.NextBinary());
            int[] n = new int[7];
            for (int i = 0; i < n.Length; i++)
                n[i] = packet.NextInteger32();
            Request options = new Request(second);
            DateTime now = DateTime.Now;
            lock (reservations)
            {
                switch (type)
                {
                    case OnLine:
                        IsOnLine = true;
                        return Request.Equated();
                    case MakeQueued:
                    {
                        Reservation reservation = Add(first, n[0], n[1], options.Int("Max_Duration"), options.Int("Priority"), now, string.Empty, true);
                        return Request.Equated("reservation_id", reservation.Id, "queue_position", reservations.Count(r => r.Queued && r.PcGroupId == n[0]));
                    }
                    case MakeScheduled:
                    {
                        DateTime start;
                        if (!DateTime.TryParseExact(options["Start_Time"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
                            start = now;
                        if (reservations.Any(r => !r.Queued && r.PcGroupId == n[0] && r.PcTypeId == n[1] && r.Pc == options["Force_PC"]
                                                  && r.Start < start.AddMinutes(options.Int("Duration")) && start < r.End))
                            return Request.Equated("reservation_id", 0, "message", "The time is taken");
                        Reservation reservation = Add(first, n[0], n[1], options.Int("Duration"), options.Int("Priority"), start, options["Force_PC"], false);
                        return Request.Equated("reservation_id", reservation.Id);
                    }
                    case CancelQueued:
                        return Request.Equated("cancelled", reservations.RemoveAll(r => r.Queued && r.LogOnId == first));
                    case CancelScheduled:
                        return Request.Equated("cancelled", reservations.RemoveAll(r => !r.Queued && r.Pc == first && r.Start.ToString() == second));
                    case CancelSession:
                        return Request.Equated("cancelled", reservations.RemoveAll(r => !r.Queued && r.Pc == first && r.LogOnId == second && r.Start <= now && now < r.End));
                    case CheckPermissions:
                        return Request.Equated("permitted", 1);
                    case GetActiveSessions:
                        return Table(r => !r.Queued && Mine(r, first) && r.Start <= now && now < r.End);
                    case GetFinishedSessions:
                        return Table(r => !r.Queued && Mine(r, first) && r.End <= now);
                    case GetReservationDetail:
                        return Table(r => Mine(r, first));
                    case ListUserScheduled:
                        return Table(r => !r.Queued && Mine(r, first) && now < r.Start);
                    case GetComputerGroupAccessTimes:
                        return Request.Table(new[] { "pc_group_id", "start_time", "end_time" },
                                             reservations.Where(r => !r.Queued && r.PcGroupId == n[0]).Select(r => new object[] { r.PcGroupId, r.Start, r.End }));
                    case GetGroupPcTypes:
                        return Request.Equated("pc_types", string.Join(",", reservations.Where(r => r.PcGroupId == n[0]).Select(r => r.PcTypeId).Distinct()));
                    case GetAvailableStartTimes:
                    {
                        DateTime day = DateTime.ParseExact(second, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        var free = Enumerable.Range(0, 24).Select(h => day.AddHours(h))
                            .Where(t => !reservations.Any(r => !r.Queued && r.PcGroupId == n[0] && r.PcTypeId == n[1] && r.Start < t.AddMinutes(n[2]) && t < r.End));
                        return Request.Equated("start_times", string.Join(",", free.Select(t => t.ToString("HH:mm"))));
                    }
                }
            }
            throw new NotSupportedException("Unknown reservation request " + type);
        }

        private Reservation Add(string logOnId, int group, int type, int duration, int priority, DateTime start, string pc, bool queued)
        {
            Reservation reservation = new Reservation { Id = nextId++, LogOnId = logOnId, PcGroupId = group, PcTypeId = type, Duration = duration, Priority = priority, Start = start, Pc = pc, Queued = queued };
            reservations.Add(reservation);
            return reservation;
        }

        private static bool Mine(Reservation r, string logOnId)
        {
            return logOnId.Length == 0 || r.LogOnId == logOnId;
        }

        private string Table(Func<Reservation, bool> match)
        {
            return Request.Table(Columns, reservations.Where(match).Select(r => new object[] { r.Id, r.LogOnId, r.PcGroupId, r.PcTypeId, r.Pc, r.Start.ToString("yyyy-MM-dd HH:mm:ss"), r.Duration, r.Priority, r.Queued ? 1 : 0 }));
        }
    }
}
