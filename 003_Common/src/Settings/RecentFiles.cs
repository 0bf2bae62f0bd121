using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Common.Settings
{
    //
    // Classe usata per gestire la lista dei file recenti in un file di impostazioni in formato xml.
    //
    public class RecentFiles
    {
        private string settingFilePathname;
        private XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Holds the files oldest first: the last element is the most recent.
        /// </summary>
        private List<string> arrayFiles = new List<string>(36);        // dimensione iniziale 36

        // Carica il file di impostazioni in formato xml.
        public RecentFiles(string filePathname)
        {
            this.settingFilePathname = filePathname;
            // Loading resolves no external resources, so only the file itself is read.
            xmlDoc.XmlResolver = null;
            try
            {
                // carica il file xml di impostazioni
                xmlDoc.Load(this.settingFilePathname);
            }
            catch (Exception ex)
            {
                // se e' errato o non c'e', lo ricrea dal file predefinito
                File.Copy(Environment.CurrentDirectory + @"\recent.cfg", filePathname, true);
                // Reload the copy just made from the default file in the working directory; if
                // this also fails, the object stays unusable.
                try
                {
                    xmlDoc.Load(this.settingFilePathname);
                }
                catch (Exception)
                {
                    // A null document makes Insert, Delete and Read return at once instead of
                    // touching the list.
                    xmlDoc = null;
                    // The message reports the first load failure, not the failure of the reload.
                    throw new Exception("Errore durante la creazione della lista di file recenti: " + ex.Message);
                }
            }
        }

        // fornisce la lista dei file recenti
        public List<string> RecentFilesList
        {
            get { return arrayFiles; }                
        }
        
        // Inserisce un file nella lista     
        public void InsertRecentFile(string pathname)
        {
            // errore
            if (xmlDoc == null) return;

            // Any failure while reading, updating or saving is reported with one generic message
            // and the cause is not kept.
            try
            {
                // Carica la lista dall'xml
                ReadRecentFilesList();              
                
                // Costruisce la nuova lista di file recenti
                StringBuilder str = new StringBuilder();
                
                int index;
                for (index = 0; index < arrayFiles.Count; index++)
                {
                    // Only the argument is trimmed; stored entries are compared as they are.
                    if (pathname.Trim().Equals(arrayFiles[index]))
                        break;
                }
                // A path already present is moved to the newest place rather than stored twice.
                if (index < arrayFiles.Count)
                {
                    // cancella l'elemento trovato
                    arrayFiles.RemoveAt(index);
                }
                else
                {
                    // Cancella l'elemento piu' vecchio (max=36)
                    if (arrayFiles.Count >= 36)
                        arrayFiles.RemoveAt(0);
                }
                // The newest file always goes at the end, whether it was moved or new.
                arrayFiles.Add(pathname.Trim());

                // salva la lista di recenti
                xmlDoc["Config"]["List"].InnerText = arrayFiles.Count.ToString();
                // Item i gets element Count-i-1, the reverse of the read order. Example: list [a,
                // b, c] writes item0=c, item1=b, item2=a.
                for (int i = arrayFiles.Count - 1; i >= 0; i--)
                {                    
                    str.Remove(0, str.Length);
                    str.Append("item" + i);
                    // Every itemN node up to Count-1 must already exist in the file; a missing
                    // node gives a null element and ends in the generic exception below.
                    xmlDoc["Config"][str.ToString()].InnerText = arrayFiles[arrayFiles.Count - i - 1];
                }
                // Salva xml di impostazioni
                xmlDoc.Save(settingFilePathname);                                
            }
            catch
            {
                throw new Exception("Errore durante l'aggiornamento della lista di file recenti");
            }
        }

        // Pulisce la lista dei file recenti
        public void CleanRecentFileList()
        {
            // The list is read first so the loop knows how many item nodes to blank.
            try
            {
                // Carica la lista dall'xml
                ReadRecentFilesList();
                // Pulizia
                xmlDoc["Config"]["List"].InnerText = "0";

                // The in-memory list keeps its entries; only the XML nodes are emptied.
                StringBuilder str = new StringBuilder();
                // Costruisce la nuova lista di file recenti
                for (int i = arrayFiles.Count - 1; i >= 0; i--)
                {
                    str.Remove(0, str.Length);
                    str.Append("item" + i);
                    xmlDoc["Config"][str.ToString()].InnerText = "";
                }                             

                // Salva xml di impostazioni
                xmlDoc.Save(settingFilePathname); 
            }
            catch (Exception)
            {
                throw new Exception("Errore durante la pulizia della lista di file recenti");                
            }
        }

        // Cancella un file dalla lista
        public void DeleteRecentFile(string pathname)
        {
            // errore
            if (xmlDoc == null) return;

            try
            {
                // Carica la lista dall'xml
                ReadRecentFilesList();              
                             
                // Costruisce la nuova lista di file recenti
                StringBuilder str=new StringBuilder();
                for (int i = 0; i < arrayFiles.Count; i++)
                {
                    if (pathname.Trim().Equals(arrayFiles[i]))
                    {
                        // cancella l'elemento
                        arrayFiles.RemoveAt(i);
                        // Stop after the first match, since RemoveAt shifts the later elements
                        // down.
                        break;
                    }
                }
                // The count is written after the removal, so a path not found leaves the list and
                // the count unchanged.
                xmlDoc["Config"]["List"].InnerText = arrayFiles.Count.ToString();

                // Aggiorna la lista dei file recenti
                for (int i = arrayFiles.Count - 1; i >= 0; i--)
                {
                    str.Remove(0, str.Length);
                    str.Append("item" + i);
                    xmlDoc["Config"][str.ToString()].InnerText = arrayFiles[arrayFiles.Count - i - 1];
                }
                               
                // Salva xml di impostazioni
                xmlDoc.Save(settingFilePathname);              
            }
            catch
            {
                throw new Exception("Errore durante la pulizia della lista di file recenti");
            }
        }

        // Legge la lista dei file recenti
        public void ReadRecentFilesList()
        {
            // errore
            if (xmlDoc == null) return;

            try
            {               
                // Pulisce la lista
                arrayFiles.Clear();

                // num file recenti                
                int numRecentFiles = Convert.ToInt32(xmlDoc["Config"]["List"].InnerText.Trim());               
                
                // Carica la Lista di file recenti                
                StringBuilder str = new StringBuilder();
                // Items are read from the highest index down, so item0 lands last and is the
                // newest. Example: List=3 gives item2, item1, item0 in that order.
                for (int i = numRecentFiles - 1; i >= 0; i--)
                {                    
                    str.Remove(0, str.Length);
                    str.Append("item" + i);                
                    arrayFiles.Add(xmlDoc["Config"][str.ToString()].InnerText);                    
                }
            }
            catch
            {
                throw new Exception("Errore durante lettura lista file recenti");
            }           
        }

    }
}
