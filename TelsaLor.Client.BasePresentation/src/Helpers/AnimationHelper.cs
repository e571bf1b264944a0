/*
 * Runs a step animation on a Windows Forms Timer. Animate reads AnimationInterval, stores the
 * configuration in the timer's Tag and starts the timer. Each Tick advances the step and passes it
 * to Ticking. When FinalStep is reached, the timer is unhooked, stopped and disposed, and then
 * OnFinished runs.
 */
using System;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Helpers
{
    public static class AnimationHelper
    {
        public class AnimationConfiguration
        {
            private int? _currentStep;
            private bool? _isReverse;
            private int? _animationInterval;

            public int Duration { get; set; }

            public int FinalStep { get; set; }

            public int StartStep { get; set; }

            public Action<int> Ticking { get; set; }

            public Action OnFinished { get; set; }


            /// <summary>
            /// Step size used by IncrementStep. It stays 1 until AnimationInterval is first read,
            /// which Animate does before starting the timer.
            /// </summary>
            private int _stepJumping = 1;
            public int AnimationInterval
            {
                get
                {
                    if (_animationInterval == null)
                    {
                        // diff is the distance between the steps. The interval is Duration divided
                        // by diff, at least 1. The step size is ten times diff/Duration rounded
                        // down, or 1 when that is 0. Example: StartStep 0, FinalStep 300, Duration
                        // 100 gives interval 0 → 1 and step 30; 50 steps over Duration 500 give
                        // interval 10 and step 1.
                        var diff = IsReverse ? (StartStep - FinalStep) : (FinalStep - StartStep);
                        _animationInterval = Duration/Math.Max(diff, 1);
                        _stepJumping = (int)Math.Floor((double) diff/Duration);
                        _stepJumping = _stepJumping != 0 ? _stepJumping * 10 : 1;
                        _animationInterval = _animationInterval == 0 ? 1 : _animationInterval;
                    }
                    return _animationInterval ?? 0;
                }

            }
            public bool IsReverse
            {
                get
                {
                    // The direction is cached on first read, so later changes to StartStep or
                    // FinalStep do not change it.
                    if (_isReverse == null)
                    {
                        _isReverse = StartStep > FinalStep;
                    }
                    return _isReverse ?? false;
                }
            }

            public bool HasFinished
            {
                get
                {
                    if ((IsReverse && !(CurrentStep > FinalStep)) || (!IsReverse && !(CurrentStep < FinalStep))) return true;
                    return false;
                }
            }

            public int CurrentStep => _currentStep ?? 0;

            public int IncrementStep()
            {
                // The first call only returns StartStep. Later calls move by the step size and
                // clamp at FinalStep.
                if (_currentStep == null) _currentStep = StartStep;
                else
                {
                    _currentStep += IsReverse ? (-1*_stepJumping) : _stepJumping;
                    if (!IsReverse && _currentStep > FinalStep) _currentStep = FinalStep;
                    if (IsReverse && _currentStep < FinalStep) _currentStep = FinalStep;
                }

                return _currentStep ?? 0;
            }
        }

        private static void Ticking(object sender, EventArgs e)
        {
            var timer = sender as Timer;
            if (timer != null)
            {
                var configuration = timer.Tag as AnimationConfiguration;
                configuration.Ticking?.Invoke(configuration.IncrementStep());
                if (configuration.HasFinished)
                {
                    timer.Tick -= Ticking;
                    timer.Stop();
                    timer.Dispose();

                    configuration.OnFinished?.Invoke();
                }
            }
        }
        public static void Animate(AnimationConfiguration configuration)
        {
            Timer timer = new Timer()
            {
                Interval = configuration.AnimationInterval,
                Tag = configuration
            };
            timer.Tick += Ticking;
            timer.Start();
        }
    }
}
