/*
 * Ties a data object view to the Environment data object, fully qualified from global:: so the
 * name cannot resolve to System.Environment; it adds no controls of its own.
 */
using System;
using System.Windows.Forms;

using Com = ElteLix.Com;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Environments
{
  class EnvironmentDataView : DataObjectView
  {
    public EnvironmentDataView()
      : base(typeof(global::ElteLix.Administrator.ContextViews.Environments.Environment))
    {
    }

    void InitializeComponent()
    {
    }
  }
}
