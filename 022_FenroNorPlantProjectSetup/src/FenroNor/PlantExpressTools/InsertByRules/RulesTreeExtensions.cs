using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;
using System.Linq;

namespace FenroNor.PlantExpressTools.InsertByRules
{
	internal static class RulesTreeExtensions
	{
        /// <summary>
        /// 모든 1 레벨 자식들에 대하여 인자로 전달된 경로와 일치하는 항목을 리턴합니다.
        /// </summary>
		internal static TreeListNode FindNodeByRelativePath(this TreeList tree, string path)
		{
			// Roots are searched in order and the first match is returned, so a duplicate path
			// later in the tree is never reached.
			foreach (TreeListNode node in tree.Nodes)
			{
				TreeListNode result = node.FindNodeByPath(path);
				if (result != null)
					return result;
			}

			return null;
		}

        /// <summary>
        /// 전달된 노드의 경로 정보와 도면 파일이 저장된 폴더 정보를 이용하여 전체 도면 파일 경로를 리턴합니다.
        /// </summary>
        internal static string GetDwgFileName(this TreeListNode node, string dwgDirectory)
		{
			string relativePath = node.GetRelativePath();

			// A rooted relativePath would make Path.Combine ignore dwgDirectory.
			return System.IO.Path.Combine(dwgDirectory, relativePath);
		}

        /// <summary>
        /// 규칙 기반 블럭을 리턴합니다.
        /// </summary>
		internal static RuleBasedBlock RuleBasedBlock(this TreeListNode node)
		{
			return node.Tag as RuleBasedBlock;
		}

        /// <summary>
        /// 노드에 표시되는 텍스트를 리턴합니다. 
        /// </summary>
		internal static string GetText(this TreeListNode node)
		{
			// Column 0 is cast to string, so a non-string value there throws.
			return (string)node[0];
		}

        /// <summary>
        /// 노드의 텍스트로 표시된 문자열을 변경합니다.
        /// </summary>
		internal static void SetText(this TreeListNode node, string text)
		{
			node[0] = text;
		}

        /// <summary>
        /// 도면에 대한 노드인지를 리턴합니다.
        /// </summary>
		internal static bool IsDwgNode(this TreeListNode node)
		{
			if (node == null)
				return false;

			// 파일 노드는 노드의 Tag를 문자열로 저장합니다.
			string tag = node.Tag as string;

			return (tag != null) && (tag == "Drawing");
		}

        /// <summary>
        /// 규칙 기반 블럭에 대한 노드인지를 리턴합니다.
        /// </summary>
		internal static bool IsRuleNode(this TreeListNode node)
		{
			return (node?.Tag as RuleBasedBlock) != null;
		}

        /// <summary>
        /// 전달된 노드 및 하위 노드들 중 규칙 기반 블럭 노드만을 리턴합니다. 
        /// </summary>
		internal static IList<TreeListNode> GetAllRuleNodes(this TreeListNode node)
		{
			List<TreeListNode> return_val = new List<TreeListNode>();

			// The rule check runs before the null check because IsRuleNode returns false for null;
			// a null node therefore yields an empty list.
			if (node.IsRuleNode())
				return_val.Add(node);

			if (node == null)
				return return_val;

			foreach (TreeListNode child in node.Nodes)
			{
				// Rule nodes are collected depth-first, with each parent ahead of its descendants
				// and siblings in tree order.
				return_val.AddRange(child.GetAllRuleNodes());
			}

			return return_val;
		}

        /// <summary>
        /// 전달된 노드의 경로 정보를 하나의 문자열로 구성하여 리턴합니다.
        /// </summary>
		private static string GetRelativePath(this TreeListNode node)
		{
			IList<string> pathElements = new List<string>();

			// Top-level nodes have no parent and add no segment, so a root node yields an empty
			// path and its children's paths begin at their own text.
			while (node != null)
			{
				// 최상단의 노드(Tree 그 자체)에는 이름 정보가 저장되지 않습니다.
				if (node.ParentNode == null)
					break;

				pathElements.Add(node.GetText());
				node = node.ParentNode;
			}

			// Parents are gathered leaf-first, so the list is reversed into root-first order
			// before joining; a node three levels deep yields "A\B\C.dwg" rather than "C.dwg\B\A".
			pathElements = pathElements.Reverse().ToList();

			// Example) "A\B\C1\C1-1\C1-1-1.dwg"
			return string.Join("\\", pathElements);
		}

        /// <summary>
        /// 전달된 검색 경로와 일치하는 서브 노드를 리턴합니다.
        /// </summary>
		private static TreeListNode FindNodeByPath(this TreeListNode node, string path)
		{
			// 검색하고자 하는 경로(relativePath)가 현재 노드와 일치하면 해당 노드를 리턴합니다.
			if (node.GetRelativePath() == path)
				return node;

			// 검색하고자 하는 노드(relativePath)가 현재 노드의 하위에 위치하면 해당 노드를 리턴합니다.
			// 이런 경우는 Leaf 노드가 자신을 기준으로 검색할 때 즉시 종료하거나, Branch 노드의 하위 
			// 노드가 이와 일치할 경우로 구분되며 결국 재귀적으로 처리됩니다.
			foreach (TreeListNode child in node.Nodes)
			{
				TreeListNode result = child.FindNodeByPath(path);
				if (result != null)
					return result;
			}

			// 하나도 일치하지 않으면 null을 리턴합니다.
			return null;
		}
	}
}
