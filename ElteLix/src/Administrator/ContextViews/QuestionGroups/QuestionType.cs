/*
 * Bit values for kinds of question, each browsable one tagged with a resource key for its
 * description.
 */
using System;
using System.ComponentModel;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
    [Flags]
    enum QuestionType
    {
        /// <summary>
        /// None and Basic share zero, so a value of zero shows under either name and testing
        /// HasFlag on either is always true.
        /// </summary>
        [Browsable(false)] None = 0x0,
        [Browsable(false)] Basic = 0x0,
        /// <summary>
        /// SystemQuestion is 0xF, the union of UserName, JobPassword, JobName and GuestAccounts;
        /// for example UserName | JobName gives 0x5, which lies inside it.
        /// </summary>
        [Browsable(false)] SystemQuestion = 0xF,

        [SRDescription("QuestionType.UserName.Description")]
        UserName = 0x1,
        [SRDescription("QuestionType.JobPassword.Description")]
        JobPassword = 0x2,
        [SRDescription("QuestionType.JobName.Description")]
        JobName = 0x4,
        [SRDescription("QuestionType.GuestAccounts.Description")]
        GuestAccounts = 0x8,

        [SRDescription("QuestionType.String.Description")]
        String = 0x10,
        [SRDescription("QuestionType.Integer.Description")]
        Integer = 0x20,
        [SRDescription("QuestionType.Float.Description")]
        Float = 0x40,
        [SRDescription("QuestionType.Money.Description")]
        Money = 0x80,
        [SRDescription("QuestionType.List.Description")]
        List = 0x100,
        [SRDescription("QuestionType.PhoneNumber.Description")]
        PhoneNumber = 0x200,
        [SRDescription("QuestionType.CostCenter.Description")]
        CostCenter = 0x400,
        [SRDescription("QuestionType.SqlList.Description"),Browsable(false)]
        
        SqlList = 0x800
    }
}
