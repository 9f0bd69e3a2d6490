/*
 * Keeps an in-memory list of structure nodes, held in a static field so every instance shares it.
 * Nodes are looked up, updated and deleted by integer id through linear scans, and the whole list
 * can be read or replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RAM
{
    class CompanyStructure
    {
        static Collection<RAMTypes.StructureNodeType> structureNodes = new Collection<RAMTypes.StructureNodeType>();

        /// <summary>
        /// Returns the first node whose id matches, or null when none does.
        /// </summary>
        public RAMTypes.StructureNodeType GetNodeById(int nodeId)
        {
            foreach (RAMTypes.StructureNodeType currentStructureNode in structureNodes)
                if (currentStructureNode.Id == nodeId)
                    return currentStructureNode;

            return null;
        }

        /// <summary>
        /// Appends without checking for an existing id, so duplicates are possible; the result is
        /// always true.
        /// </summary>
        public bool AddNode(RAMTypes.StructureNodeType node)
        {
            structureNodes.Add(node);
            return true;
        }

        /// <summary>
        /// Copies four fields onto the first stored node with the same id; returns false if no id
        /// matches.
        /// </summary>
        public bool UpdateNodeById(RAMTypes.StructureNodeType node)
        {
            foreach(RAMTypes.StructureNodeType currentStructureNode in structureNodes)
                if (currentStructureNode.Id == node.Id)
                {
                    currentStructureNode.Name = node.Name;
                    currentStructureNode.LangCode = node.LangCode;
                    currentStructureNode.LastModified = node.LastModified;
                    currentStructureNode.ParentId = node.ParentId;
                    return true;
                }
            return false;
        }

        /// <summary>
        /// An id that does not parse as an integer, such as "abc", returns false.
        /// </summary>
        public bool DeleteNode(String id)
        {
            int idInt = 0;

            if(int.TryParse(id, out idInt))
                foreach(RAMTypes.StructureNodeType currentStructureNode in structureNodes)
                    if(currentStructureNode.Id == idInt)
                    {
                        // Returning right after removal stops the loop from enumerating a changed
                        // collection.
                        structureNodes.Remove(currentStructureNode);
                        return true;
                    }

            return false;
        }
        #region Companys
        /// <summary>
        /// Hands out the live shared collection, so callers' changes affect every instance.
        /// </summary>
        public Collection<RAMTypes.StructureNodeType> GetCompanyStructure() { return structureNodes; }
        /// <summary>
        /// Replaces the shared list for all instances.
        /// </summary>
        public void SetCompanyStructure(Collection<RAMTypes.StructureNodeType> str) { structureNodes = str;}
        #endregion
    }
}
