// Widgets that sit in a group of their own in the game's view prefabs (the prefabs are not part of the project): the
// views show and hide such a widget by its parent (`label.transform.parent.gameObject.SetActive`). A blank view holds
// its widgets directly, where that parent is the view itself; the host puts each of them in a group of its own.
// A notice's text sits in a scrolled table (NoticeContentItem reads the table and its drag panel off the text's parent).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class WidgetGroups
{
    // Each view and its widgets shown or hidden by their parent.
    static readonly Dictionary<Type, string[]> Grouped = new Dictionary<Type, string[]>
    {
        { typeof(AttackViewInterface), new[] { "overallDamage", "defeatScore" } },
        { typeof(ReplayViewInterface), new[] { "HeroIcon", "EquipmentIcon" } },
        { typeof(ViewOtherPlayerInterface), new[] { "HeroIcon", "EquipmentIcon" } },
    };

    /// <summary>Puts the view's grouped widgets each under a group object (named after the widget, plus "Group").</summary>
    public static void Apply(ViewBase view)
    {
        foreach (NoticeContentItem item in view.GetComponentsInChildren<NoticeContentItem>(true))
        {
            InScrolledTable(item.ContentLabel);
        }
        if (!Grouped.TryGetValue(view.GetType(), out string[] names))
        {
            return;
        }
        foreach (string name in names)
        {
            FieldInfo field = view.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
            var widget = (Component)field.GetValue(view);
            var group = new GameObject(name + "Group");
            group.transform.parent = widget.transform.parent;
            widget.transform.parent = group.transform;
        }
    }

    /// <summary>Puts the widget in a table that drags its panel, as NGUI's scroll views hold their contents.</summary>
    static void InScrolledTable(UIWidget widget)
    {
        var panel = new GameObject(widget.name + "Panel");
        panel.transform.parent = widget.transform.parent;
        var table = new GameObject(widget.name + "Table");
        table.transform.parent = panel.transform;
        widget.transform.parent = table.transform;
        table.AddComponent<UITable>();
        table.AddComponent<UIDragPanelContents>().draggablePanel = panel.AddComponent<UIDraggablePanel>();
    }
}
