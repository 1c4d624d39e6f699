/*
 * Keeps a ranked list that merges the scores of the current round with scores stored as lines in a
 * text file, and can export a ranked copy of that file. A round begins with StartAddingScores,
 * which empties both collections. AddScore records each new score by id and slots it into the
 * sorted list, and FinishAddingScores numbers ranks, reads the stored lines into the same list and
 * numbers them again. SetName appends a named new score to the file. The list runs highest first,
 * or lowest first when KleinsteScoreBoven is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obraro
{

    public class Ranglijst
    {
        /// <summary>
        /// Extra entries kept beyond DisplayAantal, so the sorted list holds up to DisplayAantal +
        /// 10 entries while GetTopList shows only the first DisplayAantal.
        /// </summary>
        private int _extraLente = 10;        
        private List<RangScore> _topScores = new List<RangScore>();
        
        /// <summary>
        /// Set by ReadTopLijstFromFile to the number of new scores plus every parsable file line,
        /// and lowered by one per RemoveScore, so it counts all scores, not only the kept ones.
        /// </summary>
        public int TotalScoreCount;
        public int DisplayAantal { get; private set; }
        public string SourceFilePad { get; private set; }
        public bool KleinsteScoreBoven { get; private set; }
        /// <summary>
        /// New scores of the current round by id. A repeated id replaces the map entry, but the
        /// earlier score object stays in the sorted list.
        /// </summary>
        public Dictionary<string, RangScore> NewScores = new Dictionary<string, RangScore>();

        public Ranglijst(string filePad, bool kleinsteScoreBoven, int lengte)
        {
            this.DisplayAantal = lengte;
            this.KleinsteScoreBoven = kleinsteScoreBoven;
            this.SourceFilePad = filePad;
        }

        public List<RangScore> GetTopList()
        {
            // GetRange returns a new list, so callers can change it without touching the stored
            // order; with 25 kept entries and DisplayAantal 10 it returns the first 10.
            int length = System.Math.Min(DisplayAantal, _topScores.Count);
            return _topScores.GetRange(0, length);
        }

        public void StartAddingScores()
        {
            this.NewScores.Clear();
            this._topScores.Clear();
        }

        public void AddScore(string id, int value)
        {
            RangScore score = new RangScore(value, id);
           
            if (NewScores.ContainsKey(id))
            {
                NewScores[id] = score;
            }
            else
            {
                NewScores.Add(id, score);
            }
            AddToTopLijst(score);
        }

        public void FinishAddingScores()
        {
            // The first numbering gives each listed new score its position among the new scores
            // alone. Reading the file raises that rank by one for every stored score that ties or
            // beats it. The last numbering then replaces the rank of every entry still in the list
            // with its final index, starting at 0.
            UpdateRankTopScores();
            ReadTopLijstFromFile();
            UpdateRankTopScores();
        }

        public void RemoveScore(string id)
        {
            if (NewScores.ContainsKey(id))
            {
                RangScore curScore= NewScores[id];
                // List.Remove compares references here, so only the object stored under this id is
                // taken out of the sorted list.
                this._topScores.Remove(curScore);
                NewScores.Remove(id);
                TotalScoreCount--;
                return;
            }
        }

        public void SetName(string id, string naamPlusData)
        {
            if (NewScores.ContainsKey(id))
            {
                // Only the text before the first '|' becomes the name while the whole text is
                // saved, so "naam|extra" yields the name "naam"; a text without '|' is used whole.
                string naam = naamPlusData.Split('|')[0];
                RangScore curScore = NewScores[id];
                curScore.Naam = naam;
                curScore.NaamPlusData = naamPlusData;
                this.WriteScoreToFile(curScore);
            }
        }

        private void UpdateRankTopScores()
        {
            int curRank = -1;
            while (curRank < _topScores.Count - 1)
            {
                curRank++;
                _topScores[curRank].Rank = curRank;
            }
        }

        private void ReadTopLijstFromFile()
        {
            this.TotalScoreCount = NewScores.Count;
            if (ObraroFile.Exists(SourceFilePad))
            {
                using (StreamReader reader = new StreamReader(this.SourceFilePad))
                {
                    string curLine;
                    while ((curLine = reader.ReadLine()) != null)
                    {
                        var newScore = RangScore.LineToScore(curLine);
                        if (newScore != null)
                        {
                            TotalScoreCount++;
                            foreach (var curScore in NewScores.Values)
                            {
                                // Each file score of equal or better value pushes a new score down
                                // one place. Better means lower when the smallest score is on top.
                                if (KleinsteScoreBoven ? curScore.Value >= newScore.Value : curScore.Value <= newScore.Value)
                                {
                                    curScore.Rank++;
                                }
                            }
                            AddToTopLijst(newScore);
                        }
                    }
                }
            }
        }

        private void WriteScoreToFile(RangScore score)
        {
            if (score != null)
            {
                // AppendText creates the file when it is missing and adds one line per call, so
                // naming the same id twice writes two lines.
                using (StreamWriter w = File.AppendText(this.SourceFilePad))
                {
                    string scoreInfo = score.GetLine();
                    w.WriteLine(scoreInfo);                    
                }
            }
        }

        private int AddToTopLijst(RangScore score)
        {
            int index = -1;
            if (KleinsteScoreBoven)
            {
                index = GetPosReversed(score);
            }
            else
            {
                index = GetPosNormal(score);
            }
            this.AddTopToplijstAt(score, index);
            return index;
        }

        /// <summary>
        /// Returns the position of the first score that has a value smaller than our value. 
        /// If no such value exists in our list, we return the Count of our score list.
        /// </summary>
        /// <param name="score">Score that needs to be added to our score list.</param>
        /// <returns>The position that the RangScore should be inserted in our score list.</returns>
        private int GetPosNormal(RangScore score)
        {
            int pos = -1;
            int lastIndex = _topScores.Count() - 1;
            // Scanning starts at the bottom. An empty list gives 0, and a score below the last
            // entry, or equal to a stored last entry, is appended, so new scores sit under stored
            // scores of the same value.
            if (lastIndex == -1)
            {
                pos = 0;
            }
            else if (_topScores[lastIndex].Value > score.Value)
            {
                pos = lastIndex + 1;
            }
            else if (_topScores[lastIndex].Value == score.Value && !_topScores[lastIndex].IsNew) // Onder een gelijke waarde
            {
                pos = lastIndex + 1;
            }
            else
            {
                // Walks upward until the entry above is larger, or equal and stored, so equal new
                // entries are passed. For [90, 70, 50] and 60 it stops under the 70 and returns 2,
                // giving [90, 70, 60, 50]; reaching the top returns 0.
                while (pos == -1)
                {
                    if (lastIndex == 0)
                    {
                        pos = 0;
                    }
                    else if (_topScores[lastIndex - 1].Value > score.Value)
                    {
                        pos = lastIndex;
                    }
                    else if (_topScores[lastIndex - 1].Value == score.Value && !_topScores[lastIndex - 1].IsNew)
                    {
                        pos = lastIndex;
                    }
                    lastIndex--;
                }
            }
            return pos;
        }

        private int GetPosReversed(RangScore score)
        {
            int pos = -1;

            int lastIndex = _topScores.Count();            
            // Here the list runs smallest first and lastIndex holds the count. A score above the
            // last value, or equal to a new last entry, is appended.
            if (lastIndex == 0)
            {
                pos = 0;
            }
            else if (score.Value > _topScores.Last().Value)
            {
                pos = lastIndex;
            }            
            else if (score.Value == _topScores.Last().Value && _topScores.Last().IsNew)
            {
                pos = lastIndex; 
            }
            else
            {
                // Walks down from the top until an entry is larger, or equal and stored, and
                // inserts there; for [10, 20, 30] and 15 it returns 1. Reaching the last entry
                // returns its index, placing the score just before it.
                int curIndex = -1;
                while (pos == -1)
                {
                    curIndex++;
                    if (curIndex == lastIndex - 1)
                    {
                        pos = curIndex;
                    }
                    else if (_topScores[curIndex].Value > score.Value)
                    {
                        pos = curIndex;
                    }
                    else if (_topScores[curIndex].Value == score.Value && !_topScores[curIndex].IsNew)
                    {
                        pos = curIndex;
                    }
                }
            }
            return pos;
        }

        private void AddTopToplijstAt(RangScore score, int index)
        {
            // Positions 0 to DisplayAantal + _extraLente - 1 are accepted, so with DisplayAantal
            // 10 a position of 20 is dropped. The trim below then cuts any overflow from the end
            // after every insert.
            if (index >= 0 && index <= DisplayAantal + this._extraLente -1)
            {
                if (index < _topScores.Count())
                {
                    _topScores.Insert(index, score);
                }
                else
                {
                    _topScores.Add(score);
                }                
            }

            // Aan het einde trimmen tot lengte.
            while (_topScores.Count() > DisplayAantal + _extraLente)
            {
                _topScores.RemoveAt(_topScores.Count() - 1);
            }
        }

        /// <summary>
        /// Pak de selectie van de regels.
        /// </summary>
        public static void CreateSortedTempFile(string srcFile, bool reversed)
        {
            if (srcFile != string.Empty && ObraroFile.Exists(srcFile))
            {
                List<RegelInfo> infos;
                // Lees bestand en pak alle regels, met het eerste woord als score.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(srcFile))
                {
                    List<RegelInfo> lines = new List<RegelInfo>();

                    string curLine;
                    while ((curLine = reader.ReadLine()) != null)
                    {
                        var sp = curLine.Split('|');
                        // Split yields at least one part, so sp[0] exists; lines whose first field
                        // is not an integer are skipped.
                        var first = sp[0];
                        int score;
                        if (int.TryParse(first, out score))
                        {
                            RegelInfo info = new RegelInfo(score, curLine);
                            lines.Add(info);
                        }
                    }
                    // OrderBy sorts ascending and keeps file order among equal scores. Without
                    // reversed the list is flipped to highest first, which also flips that tie
                    // order.
                    infos = lines.OrderBy(o => o.Score).ToList();
                    if (!reversed)
                    {
                        infos.Reverse();
                    }
                }

                // Maak en opent temp file.
                string tempPath = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".txt";
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(tempPath, false))
                {
                    // The sentinel starts outside the normal range so the first score opens rank
                    // 1, and equal scores share a rank: 50, 50, 40 are written as 1, 1, 2.
                    int tel = reversed ? int.MinValue : int.MaxValue;
                    int counter = 0;
                    foreach (var info in infos)
                    {
                        if (info.Score != tel)
                        {
                            counter++;
                            tel = info.Score;
                        }
                        writer.WriteLine(counter + "|" + info.Regel);
                    }
                }
                System.Diagnostics.Process.Start("notepad.exe", tempPath);
            }
        }

        private struct RegelInfo
        {
            public int Score;
            public string Regel;

            public RegelInfo(int score, string regel)
            {
                this.Score = score;
                this.Regel = regel;
            }
        }
    }
}
