using System;
using System.Collections.Generic;

namespace datastructure {

    /// <summary>
    /// Node of a named tree. AddChild sets parent and index.
    /// </summary>
    public class TreeNode {

        public string name;                    // donnée texte associée au noeud
        public TreeNode parent;                // noeud parent, null si c'est le noeud root de l'arbre
        public List<TreeNode> children;        // pour pouvoir naviguer dans toutes les branches de noeuds. peut être null a priori.
        public object[] data;                  // des infos associées à ce noeud en particulier
        public int defaultChildIndex = -1;  // index de l'enfant à sélectionner par défaut au passage sur ce noeud
        public int index = -1;              // index parmi les freres du noeud (ce noeud-ci)
        public Action<TreeNode> onSelect;	// pour callback dès sélection d'un noeud dans arbre
		public Action<TreeNode> onValidate;	// pour callback dès sélection d'un noeud dans arbre

        public TreeNode() {
            this.children = new List<TreeNode>();
        }

		public bool isRoot {
			get { return parent == null; }
		}

		/// <summary>
		/// Throws after Destroy, since children is then null.
		/// </summary>
		public bool isLeaf {
			get { return children.Count == 0; }
		}

        public void AddChild( TreeNode node ) {
            node.parent = this;
            // Position among siblings, e.g. the third child added gets 2.
            node.index = children.Count;
            this.children.Add( node );
        }

        /// <summary>
        /// Returns the first child with that name, or null if there is none.
        /// </summary>
        public TreeNode GetChildByName( string nodeName ) {
            foreach( var node in children ) {
                if( node.name == nodeName ) {
                    return node;
                }
            }
            return null;
        }

		/// <summary>
		/// Recursively clears the whole subtree. Afterwards children is null, so AddChild and
		/// isLeaf throw on this node.
		/// </summary>
		public void Destroy() {
			this.parent = null;
			this.onSelect = null;
			this.onValidate = null;
			this.data = null;
			foreach( var child in children ) {
				child.Destroy();
			}
			children.Clear();
			children = null;
		}
	}
}
