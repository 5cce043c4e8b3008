using System;
using System.IO;

namespace EduUtils.Common
{
    /// <summary>
    /// Product settings. getInstance creates the save folder, which QuestionParser builds as
    /// CommonDocuments + "/" + SAVEFILE_FOLDER_NAME.
    /// </summary>
    public class ProductConfig
    {
        static ProductConfig instance;

        public string SAVEFILE_FOLDER_NAME = "EduGame";

        public static ProductConfig getInstance()
        {
            if (instance == null)
            {
                instance = new ProductConfig();
                string docs = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                if (docs == "")
                {
                    // No common documents folder (Linux): the caller's path then starts at "/",
                    // so the name carries the user's documents path from the root.
                    string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify);
                    instance.SAVEFILE_FOLDER_NAME = Path.Combine(personal, instance.SAVEFILE_FOLDER_NAME).TrimStart('/');
                }
                Directory.CreateDirectory(docs + "/" + instance.SAVEFILE_FOLDER_NAME);
            }
            return instance;
        }
    }
}
