/*
 * Plays one configured sound through a set of MediaElement channels. The constructor reads code,
 * type and order from XML and creates Aantal channels for each named GeluidFile. It records each
 * file's channel indices in a CirculairArray, so repeated plays of a file rotate over its copies.
 * StartKanaal picks a file, either a random one with a free channel or the next in order, and
 * starts that file's next channel. StartGeluid plays once for Standaard, steps through every file
 * for Sweep, and restarts after each completion for Repeat.
 */
using static Obraro.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Controls;

namespace Obraro.Sound
{
    public class Geluid
    {

        public string GeluidCode { get; private set; }

        public bool RandomVolgorde { get; private set; }
        public enumGeluidType GeluidType { get; private set; }
        /// <summary>
        /// Example: file A with Aantal 2 and file B with Aantal 1 give channels 0 and 1 for A and
        /// channel 2 for B. FileIndices[0] then holds 0 and 1, and FileIndices[1] holds 2.
        /// </summary>
        public List<IKanaal> Kanalen = new List<IKanaal>();
        public List<CirculairArray> FileIndices = new List<CirculairArray>();
        public List<int> _startedKanaalIndices = new List<int>();

        /// <summary>
        /// Starts at -1 so the first ordered play moves to file 0.
        /// </summary>
        private int _lastFileNr = -1;

        public Geluid( XmlNode geluidNode, Grid containerGrid, string geluidDir )
        {
            GeluidCode = XmlHelper.GetStringAttribute( geluidNode, "Code", string.Empty );
            GeluidType = ( enumGeluidType ) XmlHelper.GetEnumTypeValue( typeof( enumGeluidType ), geluidNode, "Geluidtype", 1 );
            RandomVolgorde = XmlHelper.GetBoolAttributeValue( geluidNode, "RandomVolgorde", true );
            // Sweep walks the files in order, so random order is switched off.
            if ( GeluidType == enumGeluidType.Sweep )
            {
                RandomVolgorde = false;
            }

            int filesToLoad = MaakVoorElkeFileKanalen( geluidNode, containerGrid, geluidDir );

        }

        public bool IsPlaying
        {
            get
            {
                bool result = false;
                foreach ( IKanaal k in Kanalen )
                {
                    if ( k.IsPlaying )
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        public void StartGeluid()
        {
            StartGeluid( null );
        }

        /// <summary>
        /// Speelt het geluid opnieuw af
        /// </summary>
        public void StartGeluid( Action callBack )
        {
            if ( GeluidType == enumGeluidType.Standaard )
            {
                StartKanaal( callBack );
            }
            else if ( GeluidType == enumGeluidType.Sweep )
            {
                // Setting _lastFileNr to the file count makes the ordered step wrap to file 0.
                // NextSweep then plays each next file and fires the stored callback after the last
                // one, so 3 files play 0, 1, 2.
                StopGeluid();
                _sweepCallBack = callBack;
                _lastFileNr = FileIndices.Count;
                StartKanaal( NextSweep );
            }
            else if ( GeluidType == enumGeluidType.Repeat )
            {
                StopGeluid();
                // Restarting on completion loops until StopGeluid, whose StopSound clears the
                // stored callback without calling it.
                StartKanaal( StartGeluid );
            }
        }

        Action _sweepCallBack = null;

        private void NextSweep()
        {
            if ( _lastFileNr >= FileIndices.Count - 1 )
            {
                if ( _sweepCallBack != null )
                {
                    _sweepCallBack();
                }
            }
            else
            {
                StartKanaal( NextSweep );
            }
        }



        /// <summary>
        /// Speelt een kanaal van de volgende file af
        /// </summary>
        /// <returns></returns>
        private IKanaal StartKanaal( Action callBack )
        {
            IKanaal result = null;
            if ( RandomVolgorde )
            {
                // If every channel is busy, any file is chosen and its next channel is restarted.
                _lastFileNr = GetRandomVrijFileNr();
                if ( _lastFileNr == -1 )
                { 
                    _lastFileNr = Lib.RandomFuncs.RandomIndex(FileIndices.Count );
                }
            }
            else
            {
                _lastFileNr++;
                if ( _lastFileNr >= FileIndices.Count )
                {
                    _lastFileNr = 0;
                }
            }

            // CirculairArray ends each Add with CurrentValue equal to the count, so the first
            // NextValue wraps to the file's first channel; two copies then play 0, 1, 0.
            int curIndex = FileIndices[_lastFileNr].NextValue();
            result = Kanalen[curIndex];
            result.StartSound( this, callBack );
            return result;
        }


        /// <summary>
        /// Wisset het geluid wat voor dit GeluidItem afgespeeld wordt 
        /// </summary>
        public void StopGeluid()
        {
            StopGeluid( false );
        }

        public void StopGeluid( bool doCallBack )
        {
            foreach ( IKanaal k in Kanalen )
            {
                // With doCallBack, each channel's stored callback runs as it stops.
                k.StopSound( doCallBack );
            }
        }

        public void Close()
        {
            while ( Kanalen.Count > 0 )
            {
                IKanaal k = Kanalen[0];
                k.CloseKanaal();
                Kanalen.Remove( k );
            }
        }

        private IKanaal MaakKanaal( Grid g, string geluidsDir, string fileNaam, int fileNr, double volume )
        {
            Kanaal result = null;
            string filePad = Path.Combine( geluidsDir, fileNaam );

            result = new Kanaal( filePad, fileNr, Kanalen.Count, volume);

            Kanalen.Add( result );

            // File numbers grow by one per named file, so a new fileNr always equals
            // FileIndices.Count and is appended.
            if ( fileNr < FileIndices.Count )
            {
                FileIndices[fileNr].Add( result.Index );
            }
            else
            {
                FileIndices.Add( new CirculairArray( result.Index ) );
            }

            g.Children.Add( result );
            return result;
        }

        private int GetRandomVrijFileNr()
        {
            int result = -1;

            // Holds one entry per free channel, so files with more free copies are likelier; two
            // free copies of A and one of B give A two chances in three.
            List<int> vrij = new List<int>();
            foreach ( IKanaal k in Kanalen )
            {
                if ( !k.IsPlaying )
                {
                    vrij.Add( k.FileNr );
                }
            }

            if ( vrij.Count > 0 )
            {
                int fileIndex = RandomFuncs.RandomIndex( vrij.Count );
                result = vrij[fileIndex];
            }
            return result;
        }

        /// <summary>
        /// Vult de lijst met geluidskanalen die verderop gepakt kunnen worden met behulp van de lijst met FileIndices
        /// </summary>
        /// <param name="geluidNode"></param>
        /// <param name="containerGrid"></param>
        /// <param name="geluidDir"></param>
        /// <returns></returns>
        private int MaakVoorElkeFileKanalen( XmlNode geluidNode, Grid containerGrid, string geluidDir )
        {
            int result = 0;
            foreach ( XmlNode n in geluidNode.SelectNodes( "GeluidFile" ) )
            {
                string naam = XmlHelper.GetStringAttribute( n, "Naam", string.Empty );
                // Nodes without Naam are skipped and use no file number.
                if ( naam != string.Empty )
                {

                    string fileDir = Path.Combine( geluidDir, naam );
                    if ( PackReader.IsActive )
                    {
                        // With the pack reader active, a file is unpacked once and is recorded
                        // only if unpacking succeeds.
                        if ( !GeluidManager.GeluidDirFiles.IsPadInList( fileDir ) )
                        {
                            if ( PackReader.TryUnpack( fileDir ) )
                            {
                                GeluidManager.GeluidDirFiles.Add( fileDir );
                            }
                        }
                    }

                    // Defaults are 1 channel and volume 0.75.
                    int aantal = XmlHelper.GetIntAttributeValue( n, "Aantal", 1 );

                    double volume = XmlHelper.GetDoubleAttributeValue( n, "Volume", 0.75 );


                    for ( int j = 0; j < aantal; j++ )
                    {
                        MaakKanaal( containerGrid, geluidDir, naam, result, volume );
                    }
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Telt het aantal kanalen dat op dit moment speelt
        /// </summary>
        /// <returns></returns>
        private int TelActieveKanalen()
        {
            int konalenInGebruik = 0;
            foreach ( IKanaal k in Kanalen )
            {
                if ( k.IsPlaying )
                {
                    konalenInGebruik++;
                }
            }
            return konalenInGebruik;
        }

    }
}
