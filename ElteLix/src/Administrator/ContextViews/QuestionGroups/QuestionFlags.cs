/*
 * Bit flags stored on a question.
 */
using System;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    [Flags]
    enum QuestionFlags
    {
        HideAnswer = 0x1,
        SkipIfOneChoice = 0x4,
        SystemQuestion = 0x8,
        /// <summary>
        /// LastAnswers spans two bits, 0x20|0x40 = 0x60, which is the same value as
        /// SaveLastAnswer.UseAutomatically.
        /// </summary>
        LastAnswers = 0x20 | 0x40,
        Confirm = 0x100,
    }
}
