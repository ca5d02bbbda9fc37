/*
 * Bit flags for a question group, each a single distinct bit from 0x1 to 0x20.
 */
using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    [Flags]
    enum QuestionGroupFlags
    {
        AllowLastAnswers = 0x1,
        SingleClick = 0x2,
        SkipDMSConfirm = 0x4,
        HideShortcuts = 0x8,
        HideHistory = 0x10,
        MandatoryCostCenters = 0x20,
    }
}
