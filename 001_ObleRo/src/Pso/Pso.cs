/*
 * Minimises a caller-supplied fitness function over Dimense real variables with a particle swarm.
 * Start seeds the particles at random positions and velocities within the configured bounds and
 * records each particle's best and the swarm's best. It then iterates, pulling every particle
 * towards both. The fitness delegate receives the dimension, the position array, FitnessData and
 * the Ri table given to the constructor. Result holds an OutParaPso only after Start has run.
 */
using System;
using ObleRo.DataStructure;
using ObleRo.Utilities;

namespace ObleRo.Pso
{
    /// <summary>
    /// 粒子群优化(求适应度的最小值)
    /// </summary>
    public class Pso
    {
        private readonly InParaPso _para;
        private readonly Ri _ris;
        private readonly Random _random;

        /// <summary>
        /// 优化结果(OutParaPso)，Start之后有效
        /// </summary>
        public object Result { get; private set; }

        public Pso(InParaPso para, Ri ris)
        {
            _para = para;
            _ris = ris;
            _random = new Random(ZRandom.Int32Rand(0, int.MaxValue));
        }

        /// <summary>
        /// 执行优化：惯性权重从0.9线性降到0.4，速度限制在±SpdMax，位置限制在[ValMin, ValMax]
        /// </summary>
        public void Start()
        {
            int dim = _para.Dimense;
            // A PopNumber of zero or less still yields one particle, so the swarm is never empty.
            int pop = Math.Max(_para.PopNumber, 1);
            double[][] pos = new double[pop][];
            double[][] spd = new double[pop][];
            double[][] pBest = new double[pop][];
            double[] pBestFit = new double[pop];
            double[] gBest = new double[dim];
            // Starting at double.MaxValue lets the first finite fitness become the global best.
            double gBestFit = double.MaxValue;
            int i, d;

            for (i = 0; i < pop; i++)
            {
                pos[i] = new double[dim];
                spd[i] = new double[dim];
                for (d = 0; d < dim; d++)
                {
                    pos[i][d] = _para.ValMin + _random.NextDouble() * (_para.ValMax - _para.ValMin);
                    spd[i][d] = (2 * _random.NextDouble() - 1) * _para.SpdMax;
                }
                // pBest needs its own array because pos[i] is overwritten in place every
                // generation.
                pBest[i] = (double[])pos[i].Clone();
                pBestFit[i] = Fitness(pos[i]);
                if (pBestFit[i] < gBestFit)
                {
                    gBestFit = pBestFit[i];
                    Array.Copy(pos[i], gBest, dim);
                }
            }

            int noImprove = 0;
            for (int gen = 0; gen < _para.MaxGen; gen++)
            {
                // Both stop tests run before each generation, so a seed that already meets
                // BreakCondition skips every iteration.
                if (_para.UseBreakCondition && gBestFit <= _para.BreakCondition)
                    break;
                if (_para.MaxNoImproveStop && noImprove >= _para.MaxNoImprove)
                    break;

                // With MaxGen 100, gen 0 gives 0.9, gen 50 gives 0.65 and gen 99 gives 0.405, so
                // 0.4 is approached but never reached.
                double inertia = 0.9 - 0.5 * gen / Math.Max(_para.MaxGen, 1);
                bool improved = false;
                for (i = 0; i < pop; i++)
                {
                    for (d = 0; d < dim; d++)
                    {
                        double v = inertia * spd[i][d]
                            + _para.C1 * _random.NextDouble() * (pBest[i][d] - pos[i][d])
                            + _para.C2 * _random.NextDouble() * (gBest[d] - pos[i][d]);
                        // The velocity is clamped first, then the position is clamped to [ValMin,
                        // ValMax], so a particle pushed past a bound sits on it.
                        spd[i][d] = Math.Max(-_para.SpdMax, Math.Min(_para.SpdMax, v));
                        pos[i][d] = Math.Max(_para.ValMin, Math.Min(_para.ValMax, pos[i][d] + spd[i][d]));
                    }
                    double fit = Fitness(pos[i]);
                    if (fit < pBestFit[i])
                    {
                        pBestFit[i] = fit;
                        Array.Copy(pos[i], pBest[i], dim);
                        if (fit < gBestFit)
                        {
                            gBestFit = fit;
                            Array.Copy(pos[i], gBest, dim);
                            // Only a new global best counts as improvement; gains in a personal
                            // best alone still add to noImprove.
                            improved = true;
                        }
                    }
                }
                noImprove = improved ? 0 : noImprove + 1;
            }

            // BestParticle is the gBest array itself, not a copy.
            Result = new OutParaPso { BestParticle = gBest };
        }

        private double Fitness(double[] vals)
        {
            // The position array is passed as is, so anything the fitness function writes into it
            // moves the particle.
            return _para.FitnessFun(_para.Dimense, vals, _para.FitnessData, _ris);
        }
    }
}
