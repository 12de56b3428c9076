/*
 * Small platform helpers: an RGB Color value used by the RPE states, and StorageFolder, which
 * returns the application data folder path.
 */
using System;
using Environment = System.Environment;  

namespace MijnSportpaspoort.Helpers
{
    public struct Color
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public Color(int r, int g, int b)
        {
            R = r; 
            G = g; 
            B = b; 
        }
    }
    
    public class Platform
    {
        public string StorageFolder
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); }
        }
    }
}
