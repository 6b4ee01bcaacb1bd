// The game server stand-in, cinema state: the public cinema's programme (Data/cinema.txt), who holds a ticket for the showing, the open invitations, and where the media service is.
using System;
using System.Collections.Generic;
using System.Globalization;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.GameServer
{
    /// <summary>
    /// The public cinema's programme: its movies are shown one after the other in a loop, each
    /// followed by a gap in which only adverts run. The showing is the current movie from Start
    /// to Start + its duration; before Start the hall waits with adverts.
    /// </summary>
    public class CinemaProgramme
    {
        public List<MovieInfo> Movies = new List<MovieInfo>();
        public List<AdMovieInfo> Ads = new List<AdMovieInfo>();
        public int FirstStartSeconds;
        public int GapSeconds;
        public int Current;
        public DateTime Start;
        /// <summary>
        /// Whether the start of the current showing has been sent to those waiting in the hall.
        /// </summary>
        public bool StartSent;
        /// <summary>
        /// Characters holding a ticket for the current showing (bought, or paid by an inviter).
        /// </summary>
        public HashSet<string> Tickets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Open invitations: invitee -> inviter.
        /// </summary>
        public Dictionary<string, string> Invitations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static CinemaProgramme Load()
        {
            CinemaProgramme p = new CinemaProgramme();
            foreach (string[] f in ServerData.Records("cinema.txt"))
            {
                if (f[0] == "start")
                {
                    p.FirstStartSeconds = Int(f[1]);
                }
                else if (f[0] == "gap")
                {
                    p.GapSeconds = Int(f[1]);
                }
                else if (f[0] == "movie")
                {
                    MovieInfo m = new MovieInfo();
                    m.nID = Int(f[1]);
                    m.strName = f[2];
                    m.strLabel1 = f[3];
                    m.strLabel2 = f[4];
                    m.strLabel3 = f[5];
                    m.strLabel4 = f[6];
                    m.strScore = f[7];
                    m.strDescribe = f[8];
                    m.nPrice = Int(f[9]);
                    m.nDuration = Int(f[10]);
                    m.nPlayType = (byte)Int(f[11]);
                    m.strURL = f[12];
                    m.strIconURL = f.Length > 13 ? f[13] : string.Empty;
                    p.Movies.Add(m);
                }
                else if (f[0] == "ad")
                {
                    AdMovieInfo a = new AdMovieInfo();
                    a.nID = Int(f[1]);
                    a.strName = f[2];
                    a.nDuration = Int(f[3]);
                    a.nPlayType = (byte)Int(f[4]);
                    a.strURL = f[5];
                    p.Ads.Add(a);
                }
            }
            p.Show(0, DateTime.Now.AddSeconds(p.FirstStartSeconds));
            return p;
        }

        /// <summary>
        /// Makes movie <paramref name="index"/> the current showing, starting at
        /// <paramref name="start"/> (local time); no one holds a ticket for it yet.
        /// </summary>
        public void Show(int index, DateTime start)
        {
            Current = index;
            Start = start;
            StartSent = false;
            Tickets.Clear();
        }

        public MovieInfo Movie
        {
            get { return Movies[Current]; }
        }

        public DateTime End
        {
            get { return Start.AddSeconds(Movie.nDuration); }
        }

        public bool IsPlaying(DateTime now)
        {
            return now >= Start && now < End;
        }

        /// <summary>
        /// Milliseconds into the showing (0 before it starts).
        /// </summary>
        public int Seek(DateTime now)
        {
            return IsPlaying(now) ? (int)(now - Start).TotalMilliseconds : 0;
        }

        /// <summary>
        /// The next movie of the loop follows the current one after the gap.
        /// </summary>
        public void Next()
        {
            Show((Current + 1) % Movies.Count, End.AddSeconds(GapSeconds));
        }

        /// <summary>
        /// The movies from the current one on, with the times they start.
        /// </summary>
        public List<MovieInfo> Coming(int count, string mediaAddress)
        {
            List<MovieInfo> list = new List<MovieInfo>();
            DateTime start = Start;
            for (int i = 0; i < count && i < Movies.Count; i++)
            {
                MovieInfo m = For(Movies[(Current + i) % Movies.Count], start, mediaAddress);
                list.Add(m);
                start = start.AddSeconds(m.nDuration + GapSeconds);
            }
            return list;
        }

        /// <summary>
        /// A copy of a movie as the client gets it: its start time, and the address of its file
        /// on the media service.
        /// </summary>
        public static MovieInfo For(MovieInfo m, DateTime start, string mediaAddress)
        {
            MovieInfo copy = new MovieInfo();
            copy.nID = m.nID;
            copy.strName = m.strName;
            copy.strLabel1 = m.strLabel1;
            copy.strLabel2 = m.strLabel2;
            copy.strLabel3 = m.strLabel3;
            copy.strLabel4 = m.strLabel4;
            copy.strScore = m.strScore;
            copy.strDescribe = m.strDescribe;
            copy.nPrice = m.nPrice;
            copy.nDuration = m.nDuration;
            copy.nPlayType = m.nPlayType;
            copy.strIconURL = m.strIconURL;
            copy.tStartTime = start;
            copy.strURL = MovieAddress(mediaAddress, m.strURL);
            return copy;
        }

        public static string MovieAddress(string mediaAddress, string file)
        {
            return mediaAddress + "media/movies/" + file;
        }

        private static int Int(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    public partial class World
    {
        private CinemaProgramme cinema;

        /// <summary>
        /// The media service's address (with the trailing slash), where the cinema's movie files
        /// are: the address the settings give the client (settings.xml) unless set.
        /// </summary>
        public string MediaAddress = "http://127.0.0.1:4538/";

        public CinemaProgramme Cinema
        {
            get
            {
                if (cinema == null)
                {
                    cinema = CinemaProgramme.Load();
                }
                return cinema;
            }
        }

        public static readonly string CinemaSceneKey = PublicSceneKey((uint)GameSceneType.Cinema);
    }
}
