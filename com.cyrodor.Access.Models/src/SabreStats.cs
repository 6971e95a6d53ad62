/*
 * Connection statistics record with public integer counters, a failure cause and per-phase timing
 * values. clearTime resets the failure cause and timing values but keeps the counters, and
 * ToString formats the counters with percentages and most timings into one log line.
 */
namespace com.cyrodor.Access.Models {
	public class SabreStats : BaseIdentity {
		public int Connects;
		public int Errors;
		public int Retires;
		public int Success;

		private string failCause;

		public string FailCause {
			get {
				return failCause;
			}
			set {
				failCause = value;
			}
		}

		private double timeConnect;

		public double TimeConnect {
			get {
				return timeConnect;
			}
			set {
				timeConnect = value;
			}
		}

		private double timeDisconnect;

		public double TimeDisconnect {
			get {
				return timeDisconnect;
			}
			set {
				timeDisconnect = value;
			}
		}

		private double timeDisconnectLost;

		public double TimeDisconnectLost {
			get {
				return timeDisconnectLost;
			}
			set {
				timeDisconnectLost = value;
			}
		}

		private double timeDiscover;

		public double TimeDiscover {
			get {
				return timeDiscover;
			}
			set {
				timeDiscover = value;
			}
		}

		private double timeRead;

		public double TimeRead {
			get {
				return timeRead;
			}
			set {
				timeRead = value;
			}
		}

		private double timeStartUpdate;

		public double TimeStartUpdate {
			get {
				return timeStartUpdate;
			}
			set {
				timeStartUpdate = value;
			}
		}

		private double timeStopUpdate;

		public double TimeStopUpdate {
			get {
				return timeStopUpdate;
			}
			set {
				timeStopUpdate = value;
			}
		}

		private double timeWrite;

		public double TimeWrite {
			get {
				return timeWrite;
			}
			set {
				timeWrite = value;
			}
		}

		/// <summary>
		/// Sets FailCause to empty and every timing value to zero. Connects, Errors, Retires and
		/// Success are not touched, so their counts carry across calls.
		/// </summary>
		public void clearTime () {
			FailCause = string.Empty;

			TimeConnect = 0;
			TimeDisconnect = 0;
			TimeDisconnectLost = 0;
			TimeDiscover = 0;
			TimeRead = 0;
			TimeStartUpdate = 0;
			TimeStopUpdate = 0;
			TimeWrite = 0;
		}

		public override string ToString () {
			// Integer division truncates: with Connects 3 and Success 2, successRate is 66 and
			// failRate 33, which sum to 99. A Connects of 0 yields 0 for both instead of dividing
			// by zero.
			var successRate = Connects == 0 ? 0 : Success * 100 / Connects;
			var failRate = Connects == 0 ? 0 : (Connects - Success) * 100 / Connects;
			// TimeRead, TimeDisconnectLost and Errors do not appear in the text, and the fail
			// count is derived as Connects minus Success.
			return "BLE Stats " + "Connects=" + Connects.ToString() + " (" + Retires.ToString() + "), Success=" + Success.ToString() + " (" + successRate.ToString() + "%), Fails=" + (Connects - Success).ToString() + " (" + failRate.ToString() + "%) Time connect: " + TimeConnect.ToString() + " Time discover: " + TimeDiscover.ToString() + " Time startUpdate: " + TimeStartUpdate.ToString() + " Time stopupdate: " + TimeStopUpdate.ToString() + " Time write: " + TimeWrite.ToString() + " Time disconnect: " + TimeDisconnect.ToString() + " Fail cause: " + FailCause;
		}
	}
}
