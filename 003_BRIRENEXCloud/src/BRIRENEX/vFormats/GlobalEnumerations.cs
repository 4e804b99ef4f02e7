/*
 * MainWindow is a flags enum of single bits with CurrentTotal as zero; OptionsRoute is a plain
 * two-member enum.
 */
using System;

namespace BRIRENEX.vFormats {
	[Flags]
	internal enum MainWindow
	{
		CurrentTotal = 0,
		Group = 1,
		Layouts = 2,
		OriginalPanel = 4,
		ResolvedEvent = 8,
		SessionState = 16,
		Commands = 32
	}

	internal enum OptionsRoute
	{
		RequireSsl,
		TextDocument
	}
}
