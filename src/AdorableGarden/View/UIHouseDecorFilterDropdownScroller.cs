/*
 * Defines a tree of decor filter nodes and builds it. The base node holds a parent, a name and a
 * lazily created child list, and accepts every decor, lootbox and pet. The pet, subtype and tag
 * subclasses narrow that acceptance. HouseDecorFilterTreeModel starts from a nameless root with no
 * parent and fills it through static builders. The challenge model has an optional Required group,
 * then a SubType group and a Tag group. The house model puts the subtypes directly under the root.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using echo17.EnhancedUI.EnhancedGrid;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;


namespace Miraren.AdorableGarden.View {

  /// <summary>
  /// A node is a root when it has no parent and a leaf when it has no children. Nodes with children
  /// serve as groups that open another dropdown level.
  /// </summary>
  public class HouseDecorFilterNode {
    public HouseDecorFilterNode Parent { get; protected set; }
    public string Name { get; protected set; }
    protected List<HouseDecorFilterNode> Children { get; private set; }

    public HouseDecorFilterNode() {
    }

    public HouseDecorFilterNode(HouseDecorFilterNode parent, string name) {
      Parent = parent;
      Name = name;
    }

    public bool IsRoot() {
      return Parent == null;
    }

    public bool IsLeaf() {
      return Children == null || Children.Count == 0;
    }

    /// <summary>
    /// The child list is created on the first add; duplicates are not checked.
    /// </summary>
    public void AddChild(HouseDecorFilterNode node) {
      if (Children == null) {
        Children = new List<HouseDecorFilterNode>();
      }
      Children.Add(node);
    }

    public int GetChildCount() {
      return Children?.Count ?? 0;
    }

    /// <summary>
    /// An out-of-range index returns null instead of throwing, which the dropdown code checks for.
    /// </summary>
    public HouseDecorFilterNode GetChild(int childIndex) {
      if (Children != null && childIndex >= 0 && childIndex < Children.Count) {
        return Children[childIndex];
      }
      return null;
    }

    public virtual bool IsInFilter(string decorTemplateId) {
      //override in derived
      return true;
    }

    public virtual bool IsLootboxInFilter(string lootboxTemplateId) {
      //override in derived
      return true;
    }

    public virtual bool IsPetInFilter(string petTemplateId) {
      //override in derived
      return true;
    }

    /// <summary>
    /// Returns false only when both nodes have the same runtime type, so two tag nodes give false
    /// while a tag node and a subtype node give true. A null other gives true.
    /// </summary>
    public bool IsCanFilterBoth(HouseDecorFilterNode other) {
      if (this.GetType() == other?.GetType()) {
        return false;
      }
      return true;
    }

  }

  /// <summary>
  /// Rejects every decor and lootbox, accepts every pet, and is named with the localized Pet word.
  /// </summary>
  public class HouseDecorFilterPetNode : HouseDecorFilterNode {
    public HouseDecorFilterPetNode(HouseDecorFilterNode parent)
      : base(parent, ScriptLocalization.Pet.Word.Loc()) {
    }

    public override bool IsInFilter(string decorTemplateId) {
      return false;
    }

    public override bool IsLootboxInFilter(string lootboxTemplateId) {
      return false;
    }

    public override bool IsPetInFilter(string petTemplateId) {
      return true;
    }
  }

  public class HouseDecorFilterSubTypeNode : HouseDecorFilterNode {

    public HouseDecorSubType DecorType { get; private set; }

    public HouseDecorFilterSubTypeNode(HouseDecorFilterNode parent, HouseDecorSubType subType)
      : base(parent, $"HouseDecorSubType/{subType}".Loc()) {
      this.DecorType = subType;
    }

    /// <summary>
    /// A template id that does not resolve, or that has another subtype, is rejected.
    /// </summary>
    public override bool IsInFilter(string decorTemplateId) {
      if (!base.IsInFilter(decorTemplateId)) {
        return false;
      }
      HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
      if (decorTemplate != null && decorTemplate.decorSubType == this.DecorType) {
        return true;
      }
      return false;
    }

    public override bool IsLootboxInFilter(string lootboxTemplateId) {
      // The Board subtype rejects every lootbox and is the only subtype that accepts pets; the
      // other subtypes accept any lootbox.
      if (this.DecorType == HouseDecorSubType.Board) {
        return false;
      }
      return base.IsLootboxInFilter(lootboxTemplateId);
    }

    public override bool IsPetInFilter(string petTemplateId) {
      return this.DecorType == HouseDecorSubType.Board;
    }

  }

  public class HouseDecorFilterTagNode : HouseDecorFilterNode {

    public HouseDecorTags Tag { get; private set; }

    public HouseDecorFilterTagNode(HouseDecorFilterNode parent, HouseDecorTags tag)
      : base(parent, $"HouseDecorTag/{tag}".Loc()) {
      this.Tag = tag;
    }

    public override bool IsInFilter(string decorTemplateId) {
      if (!base.IsInFilter(decorTemplateId)) {
        return false;
      }
      HouseDecorTemplate decorTemplate = HouseDecorTemplate.GetById(decorTemplateId);
      // Matching uses a bitwise AND, so one shared flag is enough. For example, template flags
      // 0b0110 against node flag 0b0010 give 0b0010, which matches. The id must resolve to a
      // template.
      if ((decorTemplate.decorTag & this.Tag) != 0) {
        return true;
      }
      return false;
    }

    public override bool IsLootboxInFilter(string lootboxTemplateId) {
      if (!base.IsLootboxInFilter(lootboxTemplateId)) {
        return false;
      }
      DecorLootboxTemplate decorLootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootboxTemplateId) as DecorLootboxTemplate;
      // Only lootboxes whose template is a DecorLootboxTemplate can match; the others are
      // rejected.
      if (decorLootboxTemplate != null && (decorLootboxTemplate.tag & this.Tag) != 0) {
        return true;
      }
      return false;
    }

    public override bool IsPetInFilter(string petTemplateId) {
      return false;
    }
  }

  public class HouseDecorFilterTreeModel {

    public HouseDecorFilterNode Root { get; private set; }

    public HouseDecorFilterTreeModel() {
      this.Root = new HouseDecorFilterNode();
    }

    private static void BuildChallengeRequirementTree(HouseDecorFilterNode parent) {
      // Without an active challenge event or a challenge ready for entry, no Required group is
      // added.
      HouseChallengeDef houseChallengeDef = HouseChallengeEventDef.GetCurActive()?.GetHouseChallengeDefReadyForEntry();
      if (houseChallengeDef != null) {
        HouseDecorFilterNode requirementNode = new HouseDecorFilterNode(parent, ScriptLocalization.Filter.Required);
        parent.AddChild(requirementNode);

        HouseDecorTags requiredStateType = houseChallengeDef.GetRequiredTagType();
        // Every enum value that shares a bit with the required mask gets a tag node, so a zero
        // None value never qualifies.
        foreach (HouseDecorTags decorTags in EnumUtil.GetValues<HouseDecorTags>()) {
          if ((decorTags & requiredStateType) != 0) {
            HouseDecorFilterTagNode tagNode = new HouseDecorFilterTagNode(requirementNode, decorTags);
            requirementNode.AddChild(tagNode);
          }
        }
      }
    }

    private static void BuildSubTypeTree(HouseDecorFilterNode parent) {
      List<HouseDecorFilterSubTypeNode> subTypeNodeList = new List<HouseDecorFilterSubTypeNode>();
      // Builds the subtype list by insertion sort on the localized Name, skipping Invalid. Each
      // node goes before the first entry with a greater name, so equal names keep their enum
      // order. For example, after "Chair" the name "Bed" is inserted at index 0.
      foreach (HouseDecorSubType decorSubType in EnumUtil.GetValues<HouseDecorSubType>()) {
        if (decorSubType != HouseDecorSubType.Invalid) {
          HouseDecorFilterSubTypeNode subTypeNode = new HouseDecorFilterSubTypeNode(parent, decorSubType);
          bool isFound = false;
          for (int i = 0, n = subTypeNodeList.Count; i < n; i++) {
            if (subTypeNode.Name.CompareTo(subTypeNodeList[i].Name) < 0) {
              subTypeNodeList.Insert(i, subTypeNode);
              isFound = true;
              break;
            }
          }
          if (!isFound) {
            subTypeNodeList.Add(subTypeNode);
          }
        }
      }

      foreach (HouseDecorFilterSubTypeNode subTypeNode in subTypeNodeList) {
        parent.AddChild(subTypeNode);
      }
    }

    private static void BuildTagTree(HouseDecorFilterNode parent) {
      // Tags are added in enum order without sorting, skipping None.
      foreach (HouseDecorTags decorTag in EnumUtil.GetValues<HouseDecorTags>()) {
        if (decorTag != HouseDecorTags.None) {
          HouseDecorFilterTagNode tagNode = new HouseDecorFilterTagNode(parent, decorTag);
          parent.AddChild(tagNode);
        }
      }
    }

    /// <summary>
    /// The root's children come out in this order: Required if present, then the SubType group,
    /// then the Tag group.
    /// </summary>
    public static HouseDecorFilterTreeModel CreateChallengeFilterModel() {
      HouseDecorFilterTreeModel filterTreeModel = new HouseDecorFilterTreeModel();

      HouseDecorFilterNode rootNode = filterTreeModel.Root;

      BuildChallengeRequirementTree(rootNode);

      HouseDecorFilterNode filterSubTypeNode = new HouseDecorFilterNode(rootNode, ScriptLocalization.Filter.SubType);
      rootNode.AddChild(filterSubTypeNode);
      BuildSubTypeTree(filterSubTypeNode);

      HouseDecorFilterNode filterTagNode = new HouseDecorFilterNode(rootNode, ScriptLocalization.Filter.Tag);
      rootNode.AddChild(filterTagNode);
      BuildTagTree(filterTagNode);

      return filterTreeModel;
    }

    public static HouseDecorFilterTreeModel CreateOurHouseFilterModel() {
      HouseDecorFilterTreeModel filterTreeModel = new HouseDecorFilterTreeModel();

      HouseDecorFilterNode rootNode = filterTreeModel.Root;

      // Subtypes sit directly under the root, so the first dropdown level lists them as leaves.
      BuildSubTypeTree(rootNode);

      return filterTreeModel;
    }

  }
}
