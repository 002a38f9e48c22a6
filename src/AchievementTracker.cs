/*
 * Tracks, per achievement id, the progress ratio last submitted to each provider, and round-trips
 * it through SimpleJSON as a nested object keyed first by achievement id and then by provider
 * name. GetAchievementProgress creates entries on demand, so callers can read and record ratios
 * without checking whether an entry exists.
 */
using System.Collections.Generic;
using SimpleJSON;

public class AchievementTracker
{
    public class AchievementProgress
    {
        private Dictionary<string, float> _SubmittedRatios = new Dictionary<string, float>();

        public AchievementProgress()
        {

        }

        /// <summary>
        /// Every key in the object becomes a provider name, with its value read as a float.
        /// </summary>
        public AchievementProgress(JSONClass inClass)
        {
            _SubmittedRatios.Clear();
            foreach (KeyValuePair<string, JSONNode> p in inClass)
            {
                _SubmittedRatios[p.Key] = p.Value.AsFloat;
            }
        }

        public JSONClass GetAsJSON()
        {
            JSONClass jsonClass = new JSONClass();
            foreach(KeyValuePair<string, float> p in _SubmittedRatios)
            {
                jsonClass[p.Key] = new JSONData(p.Value);
            }
            return jsonClass;
        }

        /// <summary>
        /// A provider that was never recorded reads as 0, because TryGetValue leaves the out value
        /// at its default on a miss.
        /// </summary>
        public float GetSubmittedRatio(string inProvider)
        {
            float submittedRatio = 0;
            _SubmittedRatios.TryGetValue(inProvider, out submittedRatio);
            return submittedRatio;
        }

        public void RecordSubmittedRatio(string inProvider, float inValue)
        {
            _SubmittedRatios[inProvider] = inValue;
        }
    }

    private Dictionary<string, AchievementProgress> _AchievementProviderProgress = new Dictionary<string,AchievementProgress>();


    public AchievementTracker()
    {

    }

    public AchievementTracker(JSONClass inClass)
    {
        _AchievementProviderProgress.Clear();
        foreach (KeyValuePair<string, JSONNode> p in inClass)
        {
            _AchievementProviderProgress[p.Key] = new AchievementProgress(p.Value as JSONClass);
        }
    }

    public JSONClass GetAsJSON()
    {
        JSONClass jsonClass = new JSONClass();
        foreach (KeyValuePair<string, AchievementProgress> p in _AchievementProviderProgress)
        {
            jsonClass[p.Key] = p.Value.GetAsJSON();
        }
        return jsonClass;
    }

    public AchievementProgress GetAchievementProgress(string inId)
    {
        AchievementProgress achievementProgress = null;
        // A missing id gets a fresh, empty progress object that is stored immediately, so ratios
        // recorded on the returned object are kept and later written by GetAsJSON.
        if(!_AchievementProviderProgress.TryGetValue(inId, out achievementProgress))
        {
            achievementProgress = new AchievementProgress();
            _AchievementProviderProgress[inId] = achievementProgress;
        }
        return achievementProgress;
    }

}
