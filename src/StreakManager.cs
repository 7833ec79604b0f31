/*
 * Tracks kill streaks for the running level. begin creates one Counter per configured streak and
 * makes this manager the active instance; add_kill and time_passed then fan out to every counter.
 * Each counter refills its integrity on a kill and lets it decay over time; when it runs out the
 * streak ends, its milestone is cashed in for rewards and the best streak is saved. end drops the
 * counters.
 */
using UnityEngine;
using PofyTools.Pool;

public class StreakManager : MonoBehaviour {
    internal Counter[] counters;

    static StreakManager _active_instance;

    /// <summary>
    /// counters exists only between begin and end.
    /// </summary>
    public void time_passed(float time) {
        foreach (var counter in counters) {
            counter.time_passed(time);
        }
    }

    public void add_kill() {
        foreach (var counter in counters) {
            counter.add_kill();
        }
    }

    public void begin() {

        counters = new Counter[StreakData.instance.counters.Count];
        for (int i = 0; i < StreakData.instance.counters.Count; i++) {
            counters[i] = new Counter(StreakData.instance.counters[i], this);
        }

        // The latest begin becomes the active instance; end clears it only if this manager is
        // still the active one, so ending an older manager leaves a newer one registered.
        _active_instance = this;
    }

    public void end() {

        counters = null;
        if (_active_instance == this) {
            _active_instance = null;
        }
    }

    internal delegate void MilestoneDelegate(StreakMilestone ms);
    internal event MilestoneDelegate milestone_cashed_in;
    internal event MilestoneDelegate milestone_entered;

    void cashin_milestone(StreakMilestone ms) {
        if (milestone_cashed_in != null) milestone_cashed_in(ms);

        // Each reward in the milestone brings its own notification and its own cash-in.
        foreach (var reward in ms.rewards) {
            GlobalEventManager.Events.requestNotification.Invoke(ms.title + "\n" + ms.cashin_message, UIResourceManager.Resources.ui["coin_shadow"], -1);
            Level.current.cashin_reward(reward);
        }   
    }

    void enter_milestone(StreakMilestone ms) {
        if (milestone_entered != null) milestone_entered(ms);
    }

    public string print {
        get {
            string ret = string.Empty;

            foreach (var counter in counters) {
                ret += counter.print + '\n';
            }

            return ret;
        }
    }

    public class Counter {
        public Counter(StreakCounterDefinition definition, StreakManager manager) {
            this.definition = definition;
            this.manager = manager;
        }

        readonly StreakCounterDefinition definition;
        readonly StreakManager manager;

        public int current_streak { get; private set; }
        /// <summary>
        /// Share of the decay time left since the last kill, from 1 down to 0; it starts at 0, so
        /// decay does nothing before the first kill.
        /// </summary>
        public float integrity { get; private set; } // 0 - 1

        internal void time_passed(float time) {
            if (integrity > 0f) {
                // decay_time 4 drains 0.25 per second, so a streak ends 4 seconds after its last
                // kill.
                integrity -= time / definition.decay_time;

                GlobalEventManager.Events.streakCooldown(this);

                if (integrity <= 0f) {
                    GlobalEventManager.Events.streakEnded(this);
                    try_cashin_streak();
                }
            }
        }

        internal void add_kill() {
            current_streak++;

            // A first kill does not count as a streak change.
            if (current_streak > 1)
                GlobalEventManager.Events.streakChanged(this);

            integrity = 1f;

            peek_new_streak();
        }

        void peek_new_streak() {
            var streak = definition.get_milestone(current_streak);
            // Entry fires only when the count equals the milestone's kill count exactly, so each
            // milestone is entered once per streak.
            if (streak != null && streak.killed == current_streak)
                manager.enter_milestone(streak);
        }

        void try_cashin_streak() {
                    
            // Cash-in uses the milestone for the final count; the count resets afterwards.
            var streak = definition.get_milestone(current_streak);
            if (streak != null) {
                manager.cashin_milestone(streak);
            }

            // Keeps the saved best streak at the largest count ever reached.
            if (current_streak > PersistantData.Data.highestStreak)
                PersistantData.Data.highestStreak = current_streak;

            current_streak = 0;
            integrity = 0f;
        }

        public string print {
            get {
                if (integrity <= 0f)
                    return definition.id + " : inactive ";
                // A streak of 5 with integrity 0.4 prints "id : 5 (40%)" with the counter's id.
                return definition.id + " : " + current_streak + " (" + Mathf.FloorToInt(integrity * 100) + "%)";
            }
        }
    }

    public static StreakManager active_instance {
        get {
            return _active_instance;
        }
    }
}
