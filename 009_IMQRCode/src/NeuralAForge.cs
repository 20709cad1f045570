/*
 * Trains and queries a single-layer AForge perceptron on black-and-white bitmaps, with each pixel
 * becoming one input of +1 or -1. Train creates the network and its teacher on the first call and
 * keeps both in fields, so later calls continue from the learned weights. CheckBitmap encodes a
 * bitmap the same way and returns the network's outputs. Both methods write errors to the console
 * instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace IMQRCode
{
    using System;

    using AForge;
    using AForge.Imaging;
    using AForge.Neuro;
    using AForge.Imaging.Filters;
    public class NeuralAForge
    {
        /// <summary>
        /// Steepness of the sigmoid: a larger value makes each neuron switch between 0 and 1 more
        /// sharply.
        /// </summary>
        double sigmoidAlpha = 2.0;

        double m_learningRate = 1.0;

        /// <summary>
        /// Cleared at the start of each training run and set once the epoch limit is reached, which
        /// ends the loop.
        /// </summary>
        volatile bool needToStop = false;

        ActivationNetwork m_network;

        AForge.Neuro.Learning.PerceptronLearning m_teacher = null;

        // Train new network
        public void Train(Bitmap _bmpToTrain)
        {
            try
            {
                // One input per pixel, so the first bitmap fixes the network size; a 4x3 image
                // gives 12 inputs.
                int inputSize = _bmpToTrain.Width * _bmpToTrain.Height;

                // create network
                if (m_network == null)
                {
                    // A single layer of three sigmoid neurons, so Compute returns an array of
                    // length 3.
                    m_network = new ActivationNetwork(new SigmoidFunction(sigmoidAlpha), inputSize, 3);
                    m_network.Randomize();
                }

                // check image format
                FiltersSequence filters = new FiltersSequence();
                bool disposeSrc = false;

                // Any format other than 8bpp indexed is converted to weighted grayscale and then
                // thresholded, so only black and white remain for the white test below; an 8bpp
                // indexed bitmap is used unchanged.
                if (_bmpToTrain.PixelFormat != PixelFormat.Format8bppIndexed)
                {
                    filters.Clear();
                    filters.Add(new AForge.Imaging.Filters.Grayscale(0.5, 0.419, 0.081));
                    filters.Add(new IterativeThreshold());
                    _bmpToTrain = filters.Apply(_bmpToTrain);
                    // Apply returns a new bitmap, so only this copy is disposed later and the
                    // caller's bitmap is left alone.
                    disposeSrc = true;
                }

                // create teacher
                if (m_teacher == null)
                {
                    m_teacher = new AForge.Neuro.Learning.PerceptronLearning(m_network);
                    m_teacher.LearningRate = m_learningRate;
                }

                // iteration counter
                int iterationCounter = 1;
                double error;

                double[][] input  = new double[3][];
                double[][] output = new double[3][];
                for (int i = 0; i < 3; i++)
                {
                    input[i] = new double[inputSize];
                    output[i] = new double[inputSize];
                }

                // All three sample rows are filled from the same bitmap.
                for (int sample = 1; sample <= 3; sample++)
                {

                    // Prepare matrix
                    for (int x = 0; x < _bmpToTrain.Width; x++)
                    {
                        for (int y = 0; y < _bmpToTrain.Height; y++)
                        {

                            if (x == 0)
                            {
                                // Values are stored column by column at index x*Height+y; in a 4x3
                                // image, pixel (2,1) lands at 2*3+1 = 7.
                                output[sample - 1][x * _bmpToTrain.Height + y] = 1.0;
                            }
                            else
                            {
                                output[sample - 1][x * _bmpToTrain.Height + y] = -1.0;
                            }
                            // White maps to -1 and every other colour to +1; the sigmoid itself
                            // is unipolar, so the outputs read as shares from 0 to 1.
                            if (_bmpToTrain.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
                            {
                                input[sample - 1][x * _bmpToTrain.Height + y] = -1.0;
                            }
                            else
                            {
                                input[sample - 1][x * _bmpToTrain.Height + y] = 1.0;
                            }
                        }
                    }
                }

                if (disposeSrc)
                    _bmpToTrain.Dispose();

                needToStop = false;
                // Epochs run until one reports zero error or the counter reaches 1000. The counter
                // starts at 1, and the epoch that finds it at 1000 sets the stop flag, so at most
                // 1000 epochs run.
                while (!needToStop)
                {
                    // run epoch of learning procedure
                    error = m_teacher.RunEpoch(input, output);

                    if (error == 0.0)
                    {
                        break;
                    }
                    if (iterationCounter < 1000)
                    {
                        iterationCounter++;
                    }
                    else
                    {
                        needToStop = true;
                    }

                }
            }
            catch (Exception ex)
            {
                // The network keeps whatever weights it had reached before the failure.
                Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Передаем картинку
        /// </summary>
        public double[] CheckBitmap(Bitmap _bmpToCheck)
        {
            double[] outputs = null;
            try
            {
                bool disposeSrc = false;
                // Same conversion as in Train, so a bitmap is encoded exactly as the training
                // images were.
                if (_bmpToCheck.PixelFormat != PixelFormat.Format8bppIndexed)
                {
                    FiltersSequence filters = new FiltersSequence();
                    filters.Add(new AForge.Imaging.Filters.Grayscale(0.5, 0.419, 0.081));
                    filters.Add(new IterativeThreshold());
                    _bmpToCheck = filters.Apply(_bmpToCheck);
                    disposeSrc = true;
                }

                // The array takes this bitmap's size, which must match the input count fixed by
                // the first Train call.
                double[] inputData = new double[_bmpToCheck.Width * _bmpToCheck.Height];
                for (int x = 0; x < _bmpToCheck.Width; x++)
                {
                    for (int y = 0; y < _bmpToCheck.Height; y++)
                    {
                        if (_bmpToCheck.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
                        {
                            inputData[x * _bmpToCheck.Height + y] = -1.0;
                        }
                        else
                        {
                            inputData[x * _bmpToCheck.Height + y] = 1.0;
                        }
                    }
                }
                if (disposeSrc)
                    _bmpToCheck.Dispose();
                // Before any Train call m_network is null, so this throws and the catch leaves
                // outputs null.
                outputs = m_network.Compute(inputData);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
            }
            // Null on failure; otherwise three values between 0 and 1, one per neuron.
            return outputs;
        }
    }
}
