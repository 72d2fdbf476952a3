/*
 * Holds the static lists and names shared across the program, with a generic deep copy and two
 * helpers that grant access rights on a file or folder. Clone copies a list by writing it through
 * DataContractSerializer and reading it back. The security helpers edit the access rules in memory
 * and then write them back with SetAccessControl.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;

namespace 楼板数据处理软件
{
    public  class PublicValue
    {
        public static List<byte> listByteData = new List<byte>();
        public static List<DataLBY> listData = new List<DataLBY>();
        /// <summary>
        /// Members chosen for the report; PrintReport reads it in order and ends the print job when
        /// its index reaches Count.
        /// </summary>
        public static List<DataLBY> listChecked = new List<DataLBY>();
        public static List<DataLBY> sourceListData = new List<DataLBY>();
        public static List<byte> listByteHex = new List<byte>();
        /// <summary>
        /// Program.Main replaces it when the command-line text does not name an existing file.
        /// </summary>
        public static string exeName = "板厚检测分析软件.exe";

        public static string DoubleClickSptdFilePath;

        /// <summary>
        /// Returns null for null input; the serializer is built from the argument's runtime type
        /// and the result is cast with as, so a T that does not match the element type yields null.
        /// </summary>
        public static List<T> Clone<T>(object list)
        {
            if (list == null)
            {
                return null;
            }
            using (Stream objStream = new MemoryStream())
            {
                //格式化，用以将对象序列化或反序列化
                DataContractSerializer serializer = new DataContractSerializer(list.GetType());
                serializer.WriteObject(objStream, list);
                // Rewinds the stream, since writing left it at the end and reading would otherwise
                // start there.
                objStream.Seek(0, SeekOrigin.Begin);
                return serializer.ReadObject(objStream) as List<T>;
            }
        }

        /// <summary>
        /// Adds full control for the current user and read and execute for Users, then writes the
        /// rules back; nothing changes on disk until SetAccessControl runs.
        /// </summary>
        public static void AddSecurityControll2File(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            FileSecurity fileSecurity = fileInfo.GetAccessControl();

            //当前用户完全控制；"Users"用户只读，其他帐户不能改写或删除数据。
            fileSecurity.AddAccessRule(new FileSystemAccessRule(WindowsIdentity.GetCurrent().User, FileSystemRights.FullControl, AccessControlType.Allow));
            //检查"Users"用户的权限，有则添加，无则修改。
            fileSecurity.AddAccessRule(new FileSystemAccessRule(@"Users", FileSystemRights.ReadAndExecute, AccessControlType.Allow));

            fileInfo.SetAccessControl(fileSecurity);
        }

        public static void AddSecurityControll2Folder(string dirPath)
        {
            DirectoryInfo dirinfo = new DirectoryInfo(dirPath);
            DirectorySecurity dirSecurity = dirinfo.GetAccessControl(AccessControlSections.Access);
            // Both flags let the rules pass down to subfolders and files inside the folder.
            InheritanceFlags inherits = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            // The current user gets full control; "Users" may only read, so other accounts can't
            // change or delete the data.
            FileSystemAccessRule userFullControl = new FileSystemAccessRule(WindowsIdentity.GetCurrent().User,
                                FileSystemRights.FullControl,
                                inherits,
                                PropagationFlags.None,
                                AccessControlType.Allow);
            //检查"Users"用户的权限，有则添加，无则修改。
            FileSystemAccessRule usersReadOnly = new FileSystemAccessRule(@"Users",
                                FileSystemRights.ReadAndExecute,
                                inherits,
                                PropagationFlags.None,
                                AccessControlType.Allow);

            bool isModified = false;
            dirSecurity.ModifyAccessRule(AccessControlModification.Add, userFullControl, out isModified);
            dirSecurity.ModifyAccessRule(AccessControlModification.Add, usersReadOnly, out isModified);
            dirinfo.SetAccessControl(dirSecurity);
        }
    }
}
