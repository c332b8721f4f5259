using System;
using System.Windows.Forms;

namespace SolneDor.UpdateServer.Extenstions
{
    public static class TreeViewExtensions
    {
        /// <summary>
        /// Runs the action between BeginUpdate and EndUpdate, so that the tree is drawn once
        /// afterwards.
        /// </summary>
        public static void UpdateTreeViewAnimation(this TreeView treeView, Action action)
        {
            treeView.BeginUpdate();
            try
            {
                action();
            }
            finally
            {
                treeView.EndUpdate();
            }
        }
    }
}
