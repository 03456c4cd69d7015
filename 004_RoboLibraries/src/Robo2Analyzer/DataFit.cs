/*
 * Fits a model curve to x/y data by damped least squares (Levenberg–Marquardt), where a subclass
 * supplies the model function, its parameter count and an initial estimate. A caller typically
 * takes EstimateInitialParameters, assigns it to InitialParameterSet, calls FitToData, and then
 * samples the result with GetSamplesOfFittedCurve, often at x values from
 * GetIntervalPointsOfLog10Range. LogisticFit4P is the four-parameter logistic model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Robo2Analyzer
{
    /// <summary>A curve y = f(x, p) fitted to data by Levenberg–Marquardt least squares.</summary>
    public abstract class DataFit
    {
        /// <summary>
        /// Stays empty until a fit converges; a failed fit leaves the previously fitted parameters
        /// in place.
        /// </summary>
        List<double> fitted = new List<double>();
        /// <summary>
        /// Null until assigned; FitToData, SetInitialParameter and RoundedInitialParameterSet all
        /// read it.
        /// </summary>
        List<double> initial;

        /// <summary>True once FitToData has converged, until InvalidateFit.</summary>
        public bool Valid { get; private set; }

        public bool InitialParameterSetValid { get; private set; }

        public List<double> InitialParameterSet
        {
            get { return initial; }
            // The list is stored by reference, so SetInitialParameter also changes the caller's
            // list.
            set { initial = value; InitialParameterSetValid = value != null; }
        }

        public abstract int CountOfParameters { get; }
        public abstract string TypeOfFit { get; }
        public abstract List<string> ParameterNames();
        public abstract List<double> EstimateInitialParameters(List<double> x, List<double> y);
        protected abstract double Function(double x, double[] p);

        public void SetInitialParameter(int index, double value) { initial[index] = value; }

        public void InvalidateFit() { Valid = false; }

        public List<double> RoundedInitialParameterSet() { return initial.Select(Round).ToList(); }
        public List<double> RoundedFittedParameterSet() { return fitted.Select(Round).ToList(); }

        /// <summary>Rounds to 4 significant digits.</summary>
        static double Round(double v)
        {
            // Log10 of zero, NaN or infinity would give no usable scale, so these values pass
            // through unchanged.
            if (v == 0 || double.IsNaN(v) || double.IsInfinity(v)) return v;
            // Example: for 123456, Log10 gives 5.09, the floor is 5, and the scale is 100; 1234.56
            // rounds to 1235, giving 123500.
            double scale = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(v))) - 3);
            return Math.Round(v / scale) * scale;
        }

        public List<double> GetSamplesOfFittedCurve(List<double> x)
        {
            double[] p = fitted.ToArray();
            return x.Select(xi => Function(xi, p)).ToList();
        }

        /// <summary>count x values evenly spaced in log10 from min to max (min > 0).</summary>
        public static List<double> GetIntervalPointsOfLog10Range(double min, double max, int count)
        {
            // Example: min 1, max 1000, count 4 gives a = 0 and step = 1, so 1, 10, 100, 1000;
            // count 1 yields only min, and count 0 yields an empty list.
            double a = Math.Log10(min), step = count > 1 ? (Math.Log10(max) - a) / (count - 1) : 0;
            return Enumerable.Range(0, count).Select(i => Math.Pow(10, a + i * step)).ToList();
        }

        /// <summary>
        /// Fits from InitialParameterSet; true (and Valid) when it converges. Needs more points
        /// than parameters.
        /// </summary>
        public bool FitToData(List<double> x, List<double> y)
        {
            Valid = false;
            int n = CountOfParameters;
            // LogisticFit4P thus needs at least five points.
            if (x.Count <= n)
            {
                return false;
            }
            double[] p = initial.ToArray();
            double sse = Sse(x, y, p), lambda = 1e-3;
            // Stops unconverged after 1000 rounds, or once ten-fold rejections push lambda to
            // 1e12.
            for (int iter = 0; iter < 1000 && lambda < 1e12; iter++)
            {
                // Jacobian by central differences, then the damped normal equations.
                double[,] a = new double[n, n + 1];
                for (int k = 0; k < x.Count; k++)
                {
                    double[] g = new double[n];
                    for (int j = 0; j < n; j++)
                    {
                        // The step is relative to the parameter's size, with a floor so that a
                        // zero parameter still moves; for p = 2, h is about 2e-6.
                        double h = 1e-6 * (Math.Abs(p[j]) + 1e-6), keep = p[j];
                        p[j] = keep + h; double f1 = Function(x[k], p);
                        p[j] = keep - h; double f0 = Function(x[k], p);
                        p[j] = keep;
                        g[j] = (f1 - f0) / (2 * h);
                    }
                    // The last column of a accumulates Jᵀr, while the first n columns accumulate
                    // JᵀJ.
                    double r = y[k] - Function(x[k], p);
                    for (int i = 0; i < n; i++)
                    {
                        for (int j = 0; j < n; j++) a[i, j] += g[i] * g[j];
                        a[i, n] += g[i] * r;
                    }
                }
                // Scaling the diagonal by (1 + lambda) blends a Gauss–Newton step (small lambda)
                // with short gradient-like steps (large lambda).
                for (int i = 0; i < n; i++) a[i, i] *= 1 + lambda;
                double[] q = Solve(a, n);
                for (int j = 0; j < n; j++) q[j] += p[j];
                double sseNew = Sse(x, y, q);
                // An accepted step lowers lambda ten-fold. A rejected one keeps p and retries with
                // ten-fold damping, since a is rebuilt each round.
                if (sseNew <= sse)
                {
                    bool small = true;
                    for (int j = 0; j < n; j++) small &= Math.Abs(q[j] - p[j]) <= 1e-10 * (Math.Abs(p[j]) + 1e-10);
                    // Converged when every parameter moved by at most 1e-10 relative, or the SSE
                    // dropped by at most 1e-14 of itself; an unchanged SSE counts as converged.
                    bool done = small || sse - sseNew <= 1e-14 * sse;
                    p = q; sse = sseNew; lambda /= 10;
                    if (done)
                    {
                        fitted = p.ToList();
                        return Valid = true;
                    }
                }
                else
                {
                    lambda *= 10;
                }
            }
            return false;
        }

        double Sse(List<double> x, List<double> y, double[] p)
        {
            double s = 0;
            for (int k = 0; k < x.Count; k++) s += (y[k] - Function(x[k], p)) * (y[k] - Function(x[k], p));
            // A NaN sum becomes infinity, so a starting point that evaluates to NaN lets the first
            // finite step be accepted.
            return double.IsNaN(s) ? double.PositiveInfinity : s;
        }

        /// <summary>Gaussian elimination with partial pivoting of the n×(n+1) system a.</summary>
        static double[] Solve(double[,] a, int n)
        {
            // Forward elimination works in place on a, choosing the row with the largest magnitude
            // in column c as pivot; back substitution follows.
            for (int c = 0; c < n; c++)
            {
                int piv = c;
                for (int r = c + 1; r < n; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
                for (int j = 0; j <= n; j++) { double t = a[c, j]; a[c, j] = a[piv, j]; a[piv, j] = t; }
                for (int r = c + 1; r < n; r++)
                {
                    double f = a[r, c] / a[c, c];
                    for (int j = c; j <= n; j++) a[r, j] -= f * a[c, j];
                }
            }
            double[] q = new double[n];
            for (int r = n - 1; r >= 0; r--)
            {
                double s = a[r, n];
                for (int j = r + 1; j < n; j++) s -= a[r, j] * q[j];
                q[r] = s / a[r, r];
            }
            return q;
        }
    }

    /// <summary>4-parameter logistic: y = bottom + (top - bottom) / (1 + (EC50 / x)^slope).</summary>
    public class LogisticFit4P : DataFit
    {
        public override int CountOfParameters { get { return 4; } }
        public override string TypeOfFit { get { return "Logistic Fit (4P)"; } }

        public override List<string> ParameterNames()
        {
            return new List<string> { "Lower Asymptote", "Upper Asymptote", "EC50/IC50", "Slope" };
        }

        protected override double Function(double x, double[] p)
        {
            // Example: at x = EC50 the power is 1, so y lies halfway between p[0] and p[1].
            return p[0] + (p[1] - p[0]) / (1 + Math.Pow(p[2] / x, p[3]));
        }

        /// <summary>Bottom and top from the y at the lowest and highest x, EC50 at the y nearest their middle, slope 1.</summary>
        public override List<double> EstimateInitialParameters(List<double> x, List<double> y)
        {
            // With duplicate x values, IndexOf picks the first occurrence.
            int lo = x.IndexOf(x.Min()), hi = x.IndexOf(x.Max());
            double mid = (y[lo] + y[hi]) / 2;
            // Example: x = [1, 10, 100] and y = [0, 40, 100] give mid = 50, and the nearest y is
            // 40 at x = 10, so the estimate is {0, 100, 10, 1}; ties go to the earlier index.
            int m = Enumerable.Range(0, x.Count).OrderBy(i => Math.Abs(y[i] - mid)).First();
            return new List<double> { y[lo], y[hi], x[m], 1 };
        }
    }
}
