/*
 * Keeps a cursor over a tree of TreeNode objects, starting at a root named "root" that the
 * constructor creates. Goto, Down, Up, Left and Right move currentNode and currentNodeIndex
 * together and, unless silent is set, fire onAnySelect and then the node's own onSelect. Down on a
 * leaf moves nowhere and fires validation instead.
 */
using System;

namespace datastructure
{
    public class TreeStructure
    {
        public TreeNode root;
        
        /// <summary>
        /// ** Called in the case of any node, on validation.
        /// </summary>
        public Action<TreeNode> onAnyValidate;
        public Action<TreeNode> onAnySelect;
        public TreeNode currentNode;
        public int currentNodeIndex = -1;

        public TreeStructure()
        {
            root = new TreeNode();
            root.name = "root";
            currentNode = root;
            currentNodeIndex = 0;
        }

        /// <summary>
        /// Fires only root.onSelect, not onAnySelect, to announce the starting position, so
        /// handlers must be assigned before this call.
        /// </summary>
        public void init()
        {
            if ( root.onSelect != null )
            {
                root.onSelect(root);
            }
        }

        /// <summary>
        /// ** All movement functions call Select delegates - unless silent = true
        /// </summary>
        /// <param name="node"></param>
        /// <param name="silent"></param>
        public void Goto(TreeNode node, bool silent=false)
        {
            // The index is copied from the node, so it must match the node's place among its
            // parent's children for Left and Right to step correctly.
            currentNodeIndex = node.index;
            currentNode = node;

            if ( silent ) return;

            if( onAnySelect != null) onAnySelect(currentNode);
            if (currentNode.onSelect != null) currentNode.onSelect(currentNode);
        }

        public void Down(bool silent = false)
        {
            if (!currentNode.isLeaf)
            {
                int index = 0;
                // Enters the default child when one is set (above -1), otherwise the first, and
                // that list index becomes currentNodeIndex.
                if (currentNode.defaultChildIndex > -1)
                {
                    index = currentNode.defaultChildIndex;
                }

                currentNode = currentNode.children[currentNodeIndex = index];

                if (silent) return;

                if (onAnySelect != null) onAnySelect(currentNode);
                if (currentNode.onSelect != null) currentNode.onSelect(currentNode);
            }
            else
            {
                if (silent) return;

                // Validation runs in the reverse order of selection: the leaf's handler runs
                // before onAnyValidate.
                if (currentNode.onValidate != null) currentNode.onValidate(currentNode);
                if (onAnyValidate != null) onAnyValidate(currentNode);
            }
        }

        public void Up(bool silent = false)
        {
            if (currentNode.parent == null) return;

            currentNode = currentNode.parent;
            currentNodeIndex = currentNode.index;

            if (silent) return;

            if (onAnySelect != null) onAnySelect(currentNode);
            if (currentNode.onSelect != null) currentNode.onSelect(currentNode);
        }

        public void Left(bool silent = false)
        {
            if (currentNode.parent == null) return;
            // A root or an only child has no sibling to move to, so nothing changes and no
            // callback fires.
            if (currentNode.parent.children.Count == 1) return;

            int leftIndex = currentNodeIndex - 1;
            int lastIndex = currentNode.parent.children.Count - 1;

            // Wraps around: with three siblings, stepping left from index 0 lands on index 2.
            if (leftIndex < 0) leftIndex = lastIndex;
            
            currentNode = currentNode.parent.children[leftIndex];
            currentNodeIndex = currentNode.index;

            if (silent) return;

            if (onAnySelect != null) onAnySelect(currentNode);
            if (currentNode.onSelect != null) currentNode.onSelect(currentNode);
        }

        public void Right(bool silent = false)
        {
            if (currentNode.parent == null) return;
            if (currentNode.parent.children.Count == 1) return;

            int rightIndex = currentNodeIndex + 1;
            int lastIndex = currentNode.parent.children.Count - 1;

            // Wraps to the first sibling: with three siblings, index 2 steps to 0.
            if (rightIndex > lastIndex) rightIndex = 0;
            

            currentNode = currentNode.parent.children[rightIndex];
            currentNodeIndex = currentNode.index;

            if (silent) return;

            if (onAnySelect != null) onAnySelect(currentNode);
            if (currentNode.onSelect != null) currentNode.onSelect(currentNode);
        }

        public bool HasRight()
        {
            if (currentNode.parent == null) return false;
            if (currentNode.parent.children.Count == 1) return false;

            // Because Left and Right wrap, any node whose parent has two or more children has a
            // neighbour on both sides.
            return true;
        }

        public bool HasLeft()
        {
            if (currentNode.parent == null) return false;
            if (currentNode.parent.children.Count == 1) return false;

            return true;
        }

        public void Destroy()
        {
            // Only calls root.Destroy and leaves the cursor fields unchanged.
            root.Destroy();
        }
    }
}
