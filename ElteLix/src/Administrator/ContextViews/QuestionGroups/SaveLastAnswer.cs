/*
 * How a question saves its last answer, as values within the LastAnswers bits of QuestionFlags:
 * neither bit, 0x20 only, or both 0x20 and 0x40.
 */
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    enum SaveLastAnswer
    {
        [SRDescription("Question.SaveLastAnswer.NeverSave.Description")]
        NeverSave = 0x0,
        [SRDescription("Question.SaveLastAnswer.UseAsDefault.Description")]
        UseAsDefault = 0x20,
        [SRDescription("Question.SaveLastAnswer.UseAutomatically.Description")]
        UseAutomatically = 0x60
    }
}
