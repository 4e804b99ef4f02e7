/*
 * To-do status and participation enums, implicitly numbered from zero in declaration order.
 */
namespace BRIRENEX.vFormats {
	public enum vTodoStatus {
		NeedsAction, Completed, InProcess, Cancelled
	}

	public enum vTodoParticipationStatus {
		NeedsAction, Accepted, Declined, Tentiave, Delegated, Completed, InProcess, xName, ianaToken
	}
}
