/*
 * Sends reservation and session requests to the server as binary packets and turns each reply into
 * a result object. Every public method follows the same order, using members from the base class.
 * It gets a fresh packet from decodePacket and fills it with encodePacket, which takes two text
 * fields, a type code and seven integers. It then passes the packet and a 5000-byte buffer to
 * conversation, gets a second packet from decodePacket, and hands the buffer and that packet to
 * rx. The first element of the reply's response decides the outcome: reply-type methods copy data
 * into a new PSComDecodePacket, and table-type methods fill a PSComTable.
 */
namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections;

    using ElteLix.Com;
    using ElteLix.Shared.Library.Service;

    using global::Uniprint.Licence;
    using ElteLix.Library.Utility;

    /// <summary>
    /// Implements IProxyExecute with itself as the type argument. PSComProxyExecutePool.Create can
    /// therefore build it from an IConnectionDetails and cast the new object back to
    /// IProxyExecute&lt;PSComSUClient&gt;.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComSUClient : PSComClient, IProxyExecute<PSComSUClient>
    {
        #region Constructors

        /// <summary>
        /// Each constructor only forwards its arguments to PSComClient, and no field is set here.
        /// </summary>
        public PSComSUClient(string appName)
            : base(appName)
        {
        }

        public PSComSUClient(string appName, string serverAddress, int portNumber, int receiveTimeout)
            : base(appName, serverAddress, portNumber, receiveTimeout)
        {
        }

        /// <summary>
        /// PSComProxyExecutePool.Create reaches this overload through Activator.CreateInstance,
        /// because it passes exactly one IConnectionDetails argument.
        /// </summary>
        public PSComSUClient(IConnectionDetails connectionDetails)
            : base(connectionDetails)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sends the log-on id in the first text field, leaves the second text field empty and sets
        /// all seven integers to zero. The result is never null. If the reply packet is null or its
        /// type code is not the response code, a new, empty PSComDecodePacket is returned, so
        /// callers must inspect its contents rather than test for null.
        /// </summary>
        public PSComDecodePacket CancelQueuedReservation(string logOnId)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            // A new 5000-byte buffer is allocated on every call, and the same buffer is given
            // first to conversation and then to rx.
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_CANCEL_QUEUED_RESERVATION;

            // encodePacket takes its arguments in this order: packet, first text field, second
            // text field, type code, then seven integer slots. No integer slot carries data in
            // this request.
            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                // The first response element is read as the reply type. Convert.ToByte throws when
                // that value does not fit in a byte.
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    // statuses and response are copied onto result before responseTable and
                    // equatedResponse are called on it. Only result leaves the method, so the
                    // reply packet is dropped.
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// Both text fields carry caller data here: pcName goes in the first field and logOnId in
        /// the second. The reply is handled exactly as in CancelQueuedReservation.
        /// </summary>
        public PSComDecodePacket CancelSession(string pcName, string logOnId)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_CANCEL_SESSION;

            encodePacket(packet, encoding.GetBytes(pcName), encoding.GetBytes(logOnId), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// The scheduled time travels as text in the second field. DateTime.ToString() is called
        /// without a format, so the layout follows the current culture. GetAvailableStartTimes and
        /// MakeScheduledReservation use fixed formats instead.
        /// </summary>
        public PSComDecodePacket CancelScheduledReservation(string pcName, DateTime scheduledTime)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_CANCEL_SCHEDULED_RESERVATION;

            encodePacket(packet, encoding.GetBytes(pcName), encoding.GetBytes(scheduledTime.ToString()), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// pcGroupId and pcTypeId fill the first two of the seven integer slots, and the other five
        /// stay zero. The log-on id is the first text field.
        /// </summary>
        public PSComDecodePacket CheckPermissions(string logOnId, int pcGroupId, int pcTypeId)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_CHECK_PERMISSIONS;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, pcGroupId, pcTypeId, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null unless a reply arrives whose first response element equals the table type
        /// code. When a table is created, it is returned even if Add returns false.
        /// </summary>
        public PSComTable GetActiveSessions(string logOnId)
        {
            PSComTable result = null;

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_ACTIVE_SESSIONS;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                // The switch has one case and no default, so a response-type or any other code
                // falls through and leaves result null.
                switch (packet.response[0])
                {
                    case PSCOM_PACKET_TABLE:
                        result = new PSComTable();
                        if (result.Add(packet.response, 0))
                        {

                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// The first text field is empty. The date is sent in the second field as a four-digit
        /// year, two-digit month and two-digit day joined by hyphens, whatever the culture. Group,
        /// type and duration fill the first three integer slots.
        /// </summary>
        public PSComDecodePacket GetAvailableStartTimes(int pcGroupId, int pcTypeId, int duration, DateTime date)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_AVAILABLE_START_TIMES;

            encodePacket(packet, encoding.GetBytes(session), encoding.GetBytes(date.ToString("yyyy-MM-dd")), typeCode, pcGroupId, pcTypeId, duration, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// Both text fields are empty and only the group id is sent, in the first integer slot. The
        /// reply is read as in GetActiveSessions, so the result is null unless a table comes back.
        /// </summary>
        public PSComTable GetComputerGroupAccessTime(int pcGroupId)
        {
            PSComTable result = null;

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_COMPUTER_GROUP_ACCESS_TIMES;

            encodePacket(packet, encoding.GetBytes(session), encoding.GetBytes(session), typeCode, pcGroupId, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                switch (packet.response[0])
                {
                    case PSCOM_PACKET_TABLE:
                        result = new PSComTable();
                        if (result.Add(packet.response, 0))
                        {

                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Encoded the same way as GetActiveSessions, with the log-on id in the first text field;
        /// only the type code differs.
        /// </summary>
        public PSComTable GetFinishedSessions(string logOnId)
        {
            PSComTable result = null;

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_FINISHED_SESSIONS;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                switch (packet.response[0])
                {
                    case PSCOM_PACKET_TABLE:
                        result = new PSComTable();
                        if (result.Add(packet.response, 0))
                        {
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Encoded the same way as GetComputerGroupAccessTime. The reply is read as a response-type
        /// packet, though, so the result is a PSComDecodePacket that is never null rather than a
        /// table that may be null.
        /// </summary>
        public PSComDecodePacket GetGroupPcTypes(int pcGroupId)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_GROUP_PC_TYPES;

            encodePacket(packet, encoding.GetBytes(session), encoding.GetBytes(session), typeCode, pcGroupId, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// Sends the log-on id alone and returns null unless the reply is a table.
        /// </summary>
        public PSComTable GetReservationDetail(string logOnId)
        {
            PSComTable result = null;

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_GET_RESERVATION_DETAIL;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                switch (packet.response[0])
                {
                    case PSCOM_PACKET_TABLE:
                        result = new PSComTable();
                        if (result.Add(packet.response, 0))
                        {
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Encoded like GetReservationDetail under its own type code, and it also returns null
        /// unless the reply is a table.
        /// </summary>
        public PSComTable ListUserScheduledReservations(string logOnId)
        {
            PSComTable result = null;

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_LIST_USER_SCHEDULED_RESERVATIONS;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                switch (packet.response[0])
                {
                    case PSCOM_PACKET_TABLE:
                        result = new PSComTable();
                        if (result.Add(packet.response, 0))
                        {

                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// The five reservation settings travel together as one key=value string in the second text
        /// field. Group and type use the first two integer slots.
        /// </summary>
        public PSComDecodePacket MakeQueuedReservation(string logOnId, int pcGroupId, int pcTypeId, int maxDuration, int minDuration, int priority, int standby, int queuePosition)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            // A negative queue position is sent as 0. Zero and positive values pass through
            // unchanged.
            if(queuePosition < 0)
                queuePosition = 0;

            // For example, maxDuration 60, minDuration 30, priority 1, standby 0 and queuePosition
            // -3 produce "&Max_Duration=60&Min_Duration=30&Priority=1&Standby=0&QueuePosition=0".
            string session = "&Max_Duration=" + maxDuration + "&Min_Duration=" + minDuration + "&Priority=" + priority + "&Standby=" + standby + "&QueuePosition=" + queuePosition;
            byte typeCode = PSCOM_PACKET_MAKE_QUEUED_RESERVATION;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, pcGroupId, pcTypeId, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }

            return result;
        }

        /// <summary>
        /// Like MakeQueuedReservation, the settings go in the second text field and group and type
        /// go in the first two integer slots. The reply is handled as a response-type packet.
        /// </summary>
        public PSComDecodePacket MakeScheduledReservation(string logOnId, int pcGroupId, int pcTypeId, int duration, int priority, DateTime startTime, int asap, string preferredPc, int preferredPcId)
        {
            PSComDecodePacket result = new PSComDecodePacket();

            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            // The start time is always written with a 24-hour clock and a fixed layout, so 3 pm
            // appears as 15:00:00. A null preferredPc becomes empty text after Force_PC= because
            // of string concatenation.
            string session = "&Duration=" + duration + "&Priority=" + priority + "&Start_Time=" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + "&Force_PC=" + preferredPc + "&Asap=" + asap + "&Preferred_Pc_Id=" + preferredPcId;

            byte typeCode = PSCOM_PACKET_MAKE_SCHEDULED_RESERVATION;

            encodePacket(packet, encoding.GetBytes(logOnId), encoding.GetBytes(session), typeCode, pcGroupId, pcTypeId, 0, 0, 0, 0, 0);

            conversation(packet, bytes);

            packet = decodePacket();

            rx(null, bytes, packet);

            if (packet != null)
            {
                typeCode = Convert.ToByte(packet.response[0]);
                if (typeCode == PSCOM_PACKET_RESPONSE)
                {
                    ArrayList arguments = GetEquatedArguments(packet.response);
                    result.statuses = packet.statuses;
                    result.response = packet.response;
                    result.responseTable();
                    result.equatedResponse();
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the on-line packet with empty text fields and zero integers. Only conversation is
        /// called: no reply packet is decoded and nothing is returned.
        /// </summary>
        public void OnLine()
        {
            PSComDecodePacket packet = decodePacket();
            byte[] bytes = new byte[5000];

            string session = "";
            byte typeCode = PSCOM_PACKET_ON_LINE;

            encodePacket(packet, encoding.GetBytes(""), encoding.GetBytes(session), typeCode, 0, 0, 0, 0, 0, 0, 0);

            conversation(packet, bytes);
        }

        #endregion

        #region Constructs

        /// <summary>
        /// Both Execute overloads pass this instance as the target of the two-type-argument
        /// Execute, so the action always runs against this client.
        /// </summary>
        public TResult Execute<TResult>(Func<PSComSUClient, TResult> action)
        {
            return this.Execute<PSComSUClient, TResult>(this, action);
        }

        public void Execute(Action<PSComSUClient> action)
        {
            this.Execute<PSComSUClient>(this, action);
        }

        #endregion
    }
}
