/*
 * Modal property-grid editors that let the user pick a server from a ServerSelectionList and paint
 * each value with a service status. SetupEntryControl hands the list to the ServerSelectionControl
 * and stores the current value in its Tag. Value then returns the control's selection, or the
 * original value if nothing was picked. The IListEditorNavigation methods walk the list from
 * Values in order, skipping entries that CanSelectServer rejects. Subclasses pair a list (print or
 * sign-up servers without the copier, optionally running ones only) with a control, and override
 * Status to report the matching service's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Printers;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
  using System.Collections;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;

  using ElteLix.Administrator.ContextViews.Users;
  
  class ServerSelectionEditor : BaseUITypeEditor, IListEditorNavigation
  {
    public ServerSelectionEditor() : this(typeof(ServerSelectionControl), null) { }

    public ServerSelectionEditor(Type serverSelectionControl, ServerSelectionList serverSelectionList) : base(serverSelectionControl) {
      // A null list is replaced by one built from an empty service name, so the field is set after
      // construction; the ServerSelectionList setter can still store null, which CanSelectServer
      // handles.
      if(serverSelectionList == null) {
        serverSelectionList = new ServerSelectionList(string.Empty);
      }

      this.serverSelectionList = serverSelectionList;
    }

    private ServerSelectionList serverSelectionList;

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }

    public override bool IsDropDownResizable {
      get { return true; }
    }

    public ServerSelectionList ServerSelectionList {
      get {
        return serverSelectionList;
      }
      set {
        serverSelectionList = value;
      }
    }

    public override void SetupEntryControl(Control control, ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
      ServerSelectionControl serverSelectionControl = control as ServerSelectionControl;

      // Only a ServerSelectionControl is configured; any other control is left as it is.
      if(serverSelectionControl != null) {
        serverSelectionControl.ServerSelectionList = serverSelectionList;

        serverSelectionControl.AllowDrop = true;

        serverSelectionControl.Tag = value;
      }
    }

    private void serverSelectionControl_SelectedValueChanged(object sender, SelectedObjectChanged<object> e) {
      IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)sender;
      editorService.CloseDropDown();
    }

    public override object Value(Control control, object originalValue) {
      ServerSelectionControl serverSelectionControl = control as ServerSelectionControl;

      // A null selection leaves the property's original value in place.
      if(serverSelectionControl != null && serverSelectionControl.SelectedItem != null) {
        return serverSelectionControl.SelectedItem;
      }
      return originalValue;
    }

    public List<object> Values(ITypeDescriptorContext typeDescriptorContext) {
      // The descriptor context is ignored; items come straight from the list's ServerList, in its
      // order.
      return serverSelectionList.ServerList().Cast<object>().ToList();
    }

    protected virtual ServerStatusEnum Status(Servers.Server server) {
      // The base editor paints every server as Unknown; subclasses report the real service status.
      return ServerStatusEnum.Unknown;
    }

    public override bool GetPaintValueSupported(ITypeDescriptorContext context) {
      return true;
    }

    public override void PaintValue(PaintValueEventArgs e) {
      // Only ServerSelectionPaintValueArgs carry the status painter; other paint requests fall
      // back to the base drawing.
      ServerSelectionPaintValueArgs paintValueArgs = e as ServerSelectionPaintValueArgs;
      if(paintValueArgs != null) {
        paintValueArgs.PaintValueStatus(Status(paintValueArgs.Value as Servers.Server));
        return;
      }

      base.PaintValue(e);
    }

    #region IListEditorNavigation Members

    public virtual int FindIndex(List<object> items, object value) {
      List<Server> serverList = items.Cast<Server>().ToList();

      Server selectedServer = value as Server;

      if(selectedServer != null) {
        // First tries a case-insensitive Name match, then compares list Names with the value's
        // DisplayName, so a value whose DisplayName is "PRN01" finds the server named "prn01". It
        // returns -1 when nothing matches or the value is not a Server.
        int index = serverList.FindIndex(value2 => value2.Name.ToLower() == selectedServer.Name.ToLower());

        if(index != -1) {
          return index;
        }

        index = serverList.FindIndex(value2 => value2.Name.ToLower() == selectedServer.DisplayName.ToLower());

        if(index != -1) {
          return index;
        }
      }

      return -1;
    }


    private bool CanSelectServer(object obj) {
      var server = obj as Server;
      // Non-Server items always pass. When a list is set, its own rule decides; without one, an
      // empty-named server is skipped when AllowsEmptyValue is set, and a NullServer is skipped
      // when Nullable is true.
      if(server != null) {
        if(serverSelectionList != null) {
          return serverSelectionList.CanSelectServer(server);
        } else {
          return
            !(AllowsEmptyValue && server.Name == string.Empty) &&
            !(Nullable && server is NullServer);
        }
      }

      return true;
    }

    public virtual object First(ITypeDescriptorContext typeDescriptorContext) {
      return Values(typeDescriptorContext).FirstOrDefault(source => source is Server && CanSelectServer(source));
    }

    public virtual object Previous(ITypeDescriptorContext typeDescriptorContext, object value) {
      List<object> items = Values(typeDescriptorContext);
      Server server = value as Server;

      if(server != null) {
        // The position is found with Equals. At index 0, or when the value is absent, the result
        // is null; otherwise the search runs backward from the item before, so at index 2 with
        // item 1 unselectable it returns item 0.
        int startIndex = items.FindIndex(i => i.Equals(server));
        if(startIndex > 0) {
          int previousIndex = items.FindLastIndex(startIndex - 1, i => i is Server && CanSelectServer(i));
          if(previousIndex >= 0) {
            return items[previousIndex];
          }
        }
      }
      return null;
    }

    public virtual object Next(ITypeDescriptorContext typeDescriptorContext, object value) {
      List<object> items = Values(typeDescriptorContext);
      Server server = value as Server;

      if(server != null) {
        // If the value is not in the list, startIndex is -1 and the search starts at 0, returning
        // the first selectable server; past the last one the result is null, with no wrap-around.
        int startIndex = items.FindIndex(i => i.Equals(server));
        int nextIndex = items.FindIndex(startIndex + 1, i => i is Server && CanSelectServer(i));
        if(nextIndex >= 0) {
          return items[nextIndex];
        }
      }
      return null;
    }

    public virtual object Last(ITypeDescriptorContext typeDescriptorContext) {
      return Values(typeDescriptorContext).LastOrDefault(source => source is Server && CanSelectServer(source));
    }

    public virtual object NextValueStartingWith(ITypeDescriptorContext typeDescriptorContext, object value, string text) {

      List<object> items = Values(typeDescriptorContext);
      Server server = value as Server;

      if(server != null) {
        // Matching is a case-insensitive prefix test on DisplayName, so the text "pr" matches
        // "PRN01".
        string text2 = text.ToLower();
        Server startServer = server.DisplayName.ToLower().StartsWith(text2) ? server : null;
        Server nextServer = items.FirstOrDefault(source => source is Server && CanSelectServer(source) && ((Server)source).DisplayName.ToLower().StartsWith(text2)) as Server;


        // When the current server does not match, the first selectable match in list order is
        // returned, or null if there is none.
        if(startServer == null) {
          if(nextServer != null) {
            return nextServer;
          }
        } else {
          // When the current server matches, the next selectable match after it in list order is
          // returned.
          int startIndex = items.FindIndex(i => i.Equals(startServer));
          int matchIndex = items.FindIndex(startIndex + 1, source => source is Server && CanSelectServer(source) && ((Server)source).DisplayName.ToLower().StartsWith(text2));
          if(matchIndex >= 0) {
            return items[matchIndex];
          }

          // if no later value has the matching text cycle around to the start
          if(items.FindLastIndex(source2 =>
            source2 is Server &&
            CanSelectServer(source2) &&
            ((Server)source2).DisplayName.ToLower().StartsWith(text2)) <= startIndex)

            return items.FirstOrDefault(source2 =>
              source2 is Server &&
              CanSelectServer(source2) &&
              ((Server)source2).DisplayName.ToLower().StartsWith(text2));
        }
      }
      return null;

    }
     
    #endregion

    /// <summary>Whether an empty-named server is left out of navigation when no list is set.</summary>
    public virtual bool AllowsEmptyValue {
      get { return false; }
    }

    public virtual bool Nullable {
      get {
        // False by default, so when no list is set, NullServer entries stay navigable unless a
        // subclass overrides this.
        return false;
      }
    }
  }

  public class PrintServerSelectionList : ServerSelectionList
  {
    public PrintServerSelectionList() : base(Server.PrintServerServiceName) {
    }

    public PrintServerSelectionList(string[] privileges) : base(Server.PrintServerServiceName, privileges) {
    }

    /// <summary>
    /// Drops the copier server, compared case-insensitively, from the servers the base list
    /// supplies for the print service.
    /// </summary>
    public override System.Collections.IList ServerList() {
      return base.ServerList().Cast<Server>().Where(server => server.Name.ToLower() != Server.CopierServerName.ToLower()).ToList();
    }
  }

  public class RunningPrintServerSelectionList : PrintServerSelectionList
  {
    public RunningPrintServerSelectionList() : base() { }
    public RunningPrintServerSelectionList(string[] privileges) : base(privileges) { }
    
    public override bool CanSelectServer(Server server) {
      // Navigation stops only on servers that have the print service and whose overall Status is
      // Running.
      return server.HasService(Server.PrintServerServiceName) && server.Status == ServerStatusEnum.Running;
    }
  }

  public class PrintServerSelectionControl : ServerSelectionControl
  {
    public PrintServerSelectionControl() : this(null) { }
    public PrintServerSelectionControl(IWindowsFormsEditorService editorService) : base(editorService) { }

    protected override ServerStatusEnum Status(Servers.Server server) {
      // A null server shows Offline, and a server without the print service shows Unknown.
      return Server.GetServerServiceStatus(server, Server.PrintServerServiceName);
    }
  }

  class PrintServerSelectionEditor : ServerSelectionEditor
  {
    public PrintServerSelectionEditor(Type serverSelectionControl)
      : base(serverSelectionControl, new PrintServerSelectionList()) { }
    public PrintServerSelectionEditor(Type serverSelectionControl, ServerSelectionList serverSelectionList)
      : base(serverSelectionControl, serverSelectionList) { }

    protected override ServerStatusEnum Status(Servers.Server server) {
      return Server.GetServerServiceStatus(server, Server.PrintServerServiceName);
    }
  }

  class AnyPrintServerSelectionEditor : PrintServerSelectionEditor
  {
    /// <summary>
    /// Uses the default print list, so every print server except the copier is offered.
    /// </summary>
    public AnyPrintServerSelectionEditor() : base(typeof(PrintServerSelectionControl)) { }
  }

  public class RunningPrintServerSelectionControl : PrintServerSelectionControl
  {
    public RunningPrintServerSelectionControl() : this(null) { }
    public RunningPrintServerSelectionControl(IWindowsFormsEditorService editorService) : base(editorService) { }
  }

  class RunningPrintServerSelectionEditor : PrintServerSelectionEditor
  {
    public RunningPrintServerSelectionEditor() : base(typeof(RunningPrintServerSelectionControl)) {
      // Replaces the default print list set by the base constructor with the running-only list.
      ServerSelectionList = new RunningPrintServerSelectionList();
    }
  }

  class RunningPrintServerWithUpdateSelectionEditor : PrintServerSelectionEditor
  {
    public RunningPrintServerWithUpdateSelectionEditor() : base(typeof(RunningPrintServerSelectionControl)) {
      // Like RunningPrintServerSelectionEditor, but the list is built with the database-plugin and
      // configuration service names as its privileges argument.
      ServerSelectionList = new RunningPrintServerSelectionList(new[] { Server.DatabasePluginService, Server.ConfigurationService });
    }
  }

  public class SignUpServerSelectionList : ServerSelectionList
  {
    public SignUpServerSelectionList() : base(Server.SignUpServiceName) { }
    public override System.Collections.IList ServerList() {
      // Lists sign-up servers without the copier, compared case-insensitively.
      return base.ServerList().Cast<Server>().Where(server => server.Name.ToLower() != Server.CopierServerName.ToLower()).ToList();
    }
  }

  public class SignUpServerSelectionControl : ServerSelectionControl
  {
    public SignUpServerSelectionControl() : this(null) { }
    public SignUpServerSelectionControl(IWindowsFormsEditorService editorService) : base(editorService) { }

    protected override ServerStatusEnum Status(Servers.Server server) {
      return Server.GetServerServiceStatus(server, Server.SignUpServiceName);
    }
  }

  class SignUpServerSelectionEditor : ServerSelectionEditor
  {
    public SignUpServerSelectionEditor() : base(typeof(SignUpServerSelectionControl), new SignUpServerSelectionList()) { }

    protected override ServerStatusEnum Status(Servers.Server server) {
      // Values are painted with the sign-up service status: Offline for null, Unknown when the
      // service is missing.
      return Server.GetServerServiceStatus(server, Server.SignUpServiceName);
    }
  }
}
