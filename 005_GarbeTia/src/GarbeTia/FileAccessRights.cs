using System;
using System.Linq;
using System.Security.Principal;
using System.IO;
using System.Security.AccessControl;

namespace GarbeTia
{
    /// <summary>
    /// Provides Get information about User's File Access Rights for selected file
    /// </summary>
    public class FileAccessRights
    {
        /// <summary>
        /// if true File Delete Allow Rule defined for User or his Group
        /// </summary>
        private bool _isFileAllowRule;

        /// <summary>
        /// if true File Write Allow Rule defined for User or his Group
        /// </summary>
        private bool _isDirectoryAllowRule;

        /// <summary>
        /// if true File Delete Deny Rule defined for User or his Group
        /// </summary>
        private bool _isFileDenyRule;

        /// <summary>
        /// if true File Write Deny Rule defined for User or his Group
        /// </summary>
        private bool _isDirectoryDenyRule;

        /// <summary>
        /// Constructor for the FileAccessRights Class
        /// </summary>
        /// <param name="filePath"></param>
        public FileAccessRights(string filePath)
        {
            // All four flags start false, so a missing file or a file with no matching rule leaves
            // both Delete and Write false.
            _isFileAllowRule = false;
            _isDirectoryAllowRule = false;
            _isFileDenyRule = false;
            _isDirectoryDenyRule = false;
            //Get the current user on the machine
            WindowsIdentity identity = WindowsIdentity.GetCurrent();

            try
            {
                //first check if the file path exists
                System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
                // A path that does not exist reads no rules and throws nothing here; the result is
                // simply no rights.
                if (fi.Exists)
                {

                    //read the access control rules for the file
                    foreach (FileSystemAccessRule fileSystemAccessRule in fi.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier)))
                    {
                        //Check if the rule applies to the user or one of his groups
                        if (identity.User.Equals(fileSystemAccessRule.IdentityReference) || identity.Groups.Contains(fileSystemAccessRule.IdentityReference))
                        {
                            /*set the flag, only if the correct type (allow/deny) is found
                             * we are checking only for the Delete and Write FileSystemRights
                            */

                            //DENY rule
                            if (fileSystemAccessRule.AccessControlType == AccessControlType.Deny)
                            {
                                //file DENY Delete rule
                                if (this.HasFileSystemRights(fileSystemAccessRule, FileSystemRights.Delete))
                                    _isFileDenyRule = true;

                                //file DENY Write rule
                                if ((fileSystemAccessRule.FileSystemRights & FileSystemRights.Write) != 0)
                                    _isDirectoryDenyRule = true;
                            }
                            //ALLOW rule
                            else if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
                            {
                                //file ALLOW Delete rule
                                if (this.HasFileSystemRights(fileSystemAccessRule, FileSystemRights.Delete))
                                    _isFileAllowRule = true;

                                //file ALLOW Write rule
                                if (this.HasFileSystemRights(fileSystemAccessRule, FileSystemRights.Write))
                                    _isDirectoryAllowRule = true;
                            }
                        }
                    }                        
                }
            }
            catch (Exception ex)
            {
                //if anything happens, just bubble it up
                throw ex;
            }
        }

        /// Read-only property of FileAccessRights
        /// <summary>
        /// Returns if the user has Delete Rights
        /// </summary>
        public bool Delete
        {
            // Delete needs at least one matching allow rule and no matching deny rule, so a deny
            // on the user or any of their groups wins over any allow.
            get { return (_isFileAllowRule && (!_isFileDenyRule)); }
        }

        /// Read-only property of FileAccessRights
        /// <summary>
        /// Returns if the user has Modify Rights
        /// </summary>
        public bool Write
        {
            // Write follows the same rule as Delete: a matching allow rule is required and any
            // matching deny rule cancels it.
            get { return (_isDirectoryAllowRule && (!_isDirectoryDenyRule)); }
        }

        /// <summary>
        /// Check the users file system rights
        /// </summary>
        /// <returns></returns>
        private bool HasFileSystemRights(FileSystemAccessRule fileSystemAccessRule, FileSystemRights fileSystemRights)
        {
            // Every bit of the requested right must be present in the rule, not just some. Write
            // combines several bits, so a rule with only one of them (for example WriteData alone)
            // does not satisfy this check.
            return ((fileSystemAccessRule.FileSystemRights & fileSystemRights) == fileSystemRights);
        }
    }    
}
