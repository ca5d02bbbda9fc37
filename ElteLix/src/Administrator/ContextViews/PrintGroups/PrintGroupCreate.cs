/*
 * Creates a new print group, reusing PrintGroup's properties and editors. While creating, it hides
 * UseDefaultBanner, UseDefaultAssets and EnforceDefaultAssets, and Create sends the edited values
 * to the create procedure.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.JobCostMethods;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    [AdministratorHelpTopic(38500)]
    [SRDisplayName("PrintGroup.Insert.DisplayName")]
    [CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Print Groups")]
    public class PrintGroupCreate : PrintGroup, IDatabaseCreateAction
    {
        public PrintGroupCreate()
        {
            // The PrintGroup constructor runs first and makes UseDefaultBanner browsable, so this
            // hides it again for creation.
            PropertyAttributes("UseDefaultBanner").Browsable = false;
            PropertyAttributes("UseDefaultAssets").Browsable = false;
            PropertyAttributes("EnforceDefaultAssets").Browsable = false;
        }

        #region IDatabaseCreateAction Members

        public void Create(PSComDBClient dbClient)
        {
            // Same argument order as Update, without the timestamp, Id and option. Only the first
            // related queue's id is sent, so at least one queue must be assigned, or indexing it
            // throws.
            DataTable result = dbClient.Create(PrintGroup.ProcedureEnum.proc_PrintGroup, new object[]{
                                                                          Name, 
                                                                          Description,
                                                                          (int)PrintOption,
                                                                          PurgeTime,
                                                                          JobCostMethod.Id,
                                                                          RelatedPrinters == null ? null : RelatedPrinters.Select(d=>d.ListBoxId).HashSeparate(),
                                                                          RelatedQueues[0].ListBoxId,
                                                                          (int)PrintGroupFlags,
                                                                          (int)BannerType,
																		  BannerPath, 
															              BannerTemplate.Data
                                                                      });
        }

        #endregion

        public override string SRRootName
        {
            // Reports PrintGroup as its resource root rather than a name of its own.
            get { return "PrintGroup"; }
        }
    }
}
