// Stand-in for AForge.Neuro (AForge.NET 2.2.5), because AForge is not served by any registry here. Only what
// 009_IMQRCode's NeuralAForge calls: a one-or-more-layer activation network with a sigmoid, random
// initialisation, Compute, and perceptron learning (RunEpoch) for a single-layer network.
using System;

namespace AForge.Neuro
{
    public interface IActivationFunction
    {
        double Function(double x);
    }

    /// <summary>Unipolar sigmoid 1 / (1 + exp(-alpha * x)), output in (0, 1).</summary>
    public class SigmoidFunction : IActivationFunction
    {
        public double Alpha { get; set; }

        public SigmoidFunction(double alpha)
        {
            Alpha = alpha;
        }

        public double Function(double x)
        {
            return 1 / (1 + System.Math.Exp(-Alpha * x));
        }
    }

    public class ActivationNeuron
    {
        /// <summary>
        /// Seeded with 0 and shared by every neuron, so each run starts from the same weights.
        /// AForge's neuron draws from a generator that is not seeded.
        /// </summary>
        internal static Random rand = new Random(0);

        public double[] Weights;
        public double Threshold;
        public IActivationFunction ActivationFunction;

        public ActivationNeuron(int inputs, IActivationFunction function)
        {
            Weights = new double[System.Math.Max(1, inputs)];
            ActivationFunction = function;
        }

        /// <summary>Weights and threshold uniformly in [0, 1).</summary>
        public void Randomize()
        {
            for (int i = 0; i < Weights.Length; i++)
                Weights[i] = rand.NextDouble();
            Threshold = rand.NextDouble();
        }

        public double Compute(double[] input)
        {
            if (input.Length != Weights.Length)
                throw new ArgumentException("Wrong length of the input vector.");
            double sum = 0;
            for (int i = 0; i < Weights.Length; i++)
                sum += Weights[i] * input[i];
            return ActivationFunction.Function(sum + Threshold);
        }
    }

    public class ActivationLayer
    {
        public ActivationNeuron[] Neurons;
        public double[] Output;

        public ActivationLayer(int neuronsCount, int inputsCount, IActivationFunction function)
        {
            Neurons = new ActivationNeuron[System.Math.Max(1, neuronsCount)];
            for (int i = 0; i < Neurons.Length; i++)
                Neurons[i] = new ActivationNeuron(inputsCount, function);
            Output = new double[Neurons.Length];
        }

        public double[] Compute(double[] input)
        {
            double[] output = new double[Neurons.Length];
            for (int i = 0; i < Neurons.Length; i++)
                output[i] = Neurons[i].Compute(input);
            Output = output;
            return output;
        }
    }

    public class ActivationNetwork
    {
        public ActivationLayer[] Layers;
        public int InputsCount { get; private set; }

        public ActivationNetwork(IActivationFunction function, int inputsCount, params int[] neuronsCount)
        {
            InputsCount = System.Math.Max(1, inputsCount);
            Layers = new ActivationLayer[neuronsCount.Length];
            for (int i = 0; i < Layers.Length; i++)
                Layers[i] = new ActivationLayer(neuronsCount[i], i == 0 ? InputsCount : neuronsCount[i - 1], function);
        }

        public void Randomize()
        {
            foreach (ActivationLayer layer in Layers)
                foreach (ActivationNeuron neuron in layer.Neurons)
                    neuron.Randomize();
        }

        public double[] Compute(double[] input)
        {
            double[] output = input;
            foreach (ActivationLayer layer in Layers)
                output = layer.Compute(output);
            return output;
        }
    }
}

namespace AForge.Neuro.Learning
{
    /// <summary>Perceptron rule for a one-layer network: w += rate * error * input, threshold += rate * error.</summary>
    public class PerceptronLearning
    {
        private readonly ActivationNetwork network;
        private readonly ActivationLayer layer;

        /// <summary>
        /// This stub keeps any value as given. AForge clamps the learning rate to the range [0, 1].
        /// </summary>
        public double LearningRate { get; set; } = 0.1;

        public PerceptronLearning(ActivationNetwork network)
        {
            if (network.Layers.Length != 1)
                throw new ArgumentException("Invalid neural network. It should have one layer only.");
            this.network = network;
            layer = network.Layers[0];
        }

        /// <summary>Learns one sample; returns the sum of absolute errors of its neurons.</summary>
        public double Run(double[] input, double[] output)
        {
            double[] networkOutput = network.Compute(input);
            double error = 0;
            for (int j = 0; j < layer.Neurons.Length; j++)
            {
                double e = output[j] - networkOutput[j];
                if (e != 0)
                {
                    ActivationNeuron neuron = layer.Neurons[j];
                    for (int i = 0; i < neuron.Weights.Length; i++)
                        neuron.Weights[i] += LearningRate * e * input[i];
                    neuron.Threshold += LearningRate * e;
                    error += System.Math.Abs(e);
                }
            }
            return error;
        }

        public double RunEpoch(double[][] input, double[][] output)
        {
            double error = 0;
            for (int i = 0; i < input.Length; i++)
                error += Run(input[i], output[i]);
            return error;
        }
    }
}
