/*
 * Adds a "Grant permission" item to three kinds of menu; each item opens the grant dialog through
 * PermissionUtilities.ShowResourceObjectGrantDialog. The item's resource objects come from a
 * caller-supplied delegate. For ContextMenu, that delegate runs each time the menu pops up. For
 * the other two menus it runs when the item is clicked. The ContextViewMenu version also reselects
 * a grid row afterwards when the element is a group member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Generic.Extensions;

namespace ElteLix.Administrator.Security
{
    public static class ContextMenuExtensions
    {
        /// <summary>
        /// Skips null entries and opens a grant dialog for each of the rest; the result is Any over
        /// the sequence that ForEach returns.
        /// </summary>
        public static bool GrantPermission(IEnumerable<ResourceObject> resourceObjects)
        {
            return resourceObjects
                .Where(r => r != null)
                .ForEach(ro => PermissionUtilities.ShowResourceObjectGrantDialog(ro.Administrator, ro, ro.DisplayPath, ro.ReferenceType))
                .Any();
        }

        public static void GrantPermissions(this ContextMenu contextMenu, Func<List<ResourceObject>> getResourceObjects)
        {
            contextMenu.Popup += (o, ea) =>
                {
                    // SingleOrDefault throws if more than one grant item exists; adding the item
                    // only when none is found keeps the count at one.
                    var menu = contextMenu.MenuItems.OfType<ContextMenuItem>().SingleOrDefault((cmi) => cmi != null && cmi.MenuItemTag == ContextMenuItem.MenuTag.GrantPermission);

                    if (menu == null)
                    {
                        menu = new ContextMenuItem(PSComAdministrator.Current.StringResources.GetString("ContextMenuExtensions.GrantPermission"), ContextMenuItem.MenuTag.GrantPermission);

                        // The handler reads menu.ResourceObjects when clicked, so it uses the list
                        // stored at the most recent popup.
                        menu.Click += (s, e) => menu.ResourceObjects.ForEach(ro => PermissionUtilities.ShowResourceObjectGrantDialog(ro.Administrator, ro, ro.DisplayPath, ro.ReferenceType));

                        menu.ContextMenu = contextMenu;
                        contextMenu.MenuItems.Add(menu);
                    }
                    // Runs on every popup, including the first, so the item always works on the
                    // objects current when the menu opened.
                    menu.ResourceObjects = getResourceObjects();
                };
        }

        public static ContextViewMenuItem GrantPermissions(this ContextViewMenu contextMenu, Func<List<ResourceObject>> getResourceObjects)
        {
            var menuItem = new ContextViewMenuItem(ElteLix.Administrator.ContextViews.Administrator.PssMdi.GetResourceString("ContextMenuExtensions.GrantPermission"));
            menuItem.Click += (o, ea) =>
                {
                    // Each getResourceObjects() call runs the delegate again, and the list must be
                    // non-empty: FirstOrDefault on an empty list gives null, and reading its
                    // members then throws.
                    PermissionUtilities.ShowResourceObjectGrantDialog(getResourceObjects().FirstOrDefault().Administrator, getResourceObjects().FirstOrDefault().Element,
                         getResourceObjects().FirstOrDefault().DisplayPath, getResourceObjects().FirstOrDefault().ReferenceType);

                    // Checks the exact type, so subclasses of Print.GroupMember don't trigger
                    // reselection.
                    if (getResourceObjects().FirstOrDefault().Element != null && getResourceObjects().FirstOrDefault().Element.GetType() == typeof(Print.GroupMember))
                    {
                        var row = (Print.GroupMember)getResourceObjects().FirstOrDefault().Element ?? new Print.GroupMember();
                        // A positive Id selects that row through XPath and the "Id" column;
                        // otherwise the grid is only focused.
                        if (row.Id > 0)
                        {
                            contextMenu.GridView.SelectDataRow(contextMenu.XPath, "Id", row.Id);
                        }
                        else
                        {
                            contextMenu.GridView.Select();
                        }
                    }
                };
            contextMenu.AddContextMenuItem(menuItem);

            return menuItem;
        }

        public static void GrantPermissions(this GridViewColumnMenu contextMenu, Func<List<ResourceObject>> getResourceObjects)
        {
            contextMenu.Opening += (o, ea) =>
                {
                    // The item is added only when the menu is empty at opening, so repeated
                    // openings don't add duplicates.
                    if (contextMenu.Count == 0)
                    {
                        var menuItem = new GridViewColumnMenuItem(PSComAdministrator.Current.StringResources.GetString("ContextMenuExtensions.GrantPermission"));
                        menuItem.Click += (s, e) =>
                            {
                                PermissionUtilities.ShowResourceObjectGrantDialog(getResourceObjects().FirstOrDefault().Administrator, getResourceObjects().FirstOrDefault().Element,
                                    getResourceObjects().FirstOrDefault().DisplayPath, getResourceObjects().FirstOrDefault().ReferenceType);
                            };
                        
                        contextMenu.Add(menuItem);
                    }
                };
        }
    }
}
