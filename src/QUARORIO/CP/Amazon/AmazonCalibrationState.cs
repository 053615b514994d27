/*
 * Describes one calibration progress state (status, iteration, messages). A converter writes its
 * status as a bare enum name, the way GraphQL enum literals appear.
 */
using Newtonsoft.Json;
using System;

namespace QUARORIO.CP.Amazon
{
    public class GraphQlEnumConverter : Newtonsoft.Json.Converters.StringEnumConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is AmazonCalibrationState.CaliStatus)
            {
                var name = Enum.GetName(typeof(AmazonCalibrationState.CaliStatus), (AmazonCalibrationState.CaliStatus)value);
                // WriteRawValue emits the name without quotes, e.g. Running rather than "Running".
                // Every other enum takes the quoted StringEnumConverter path.
                writer.WriteRawValue(name);
                return;
            }
            base.WriteJson(writer, value, serializer);
        }
    }

    public class AmazonCalibrationState
    {
        [JsonConverter(typeof(GraphQlEnumConverter))]
        public CaliStatus Status;
        public int Iteration;
        public string Message;
        public string MessageDetail;

        public enum CaliStatus
        {
            Succeeded,
            Failed,
            Error,
            Running,
            ProgressUpdate,
        }

        public AmazonCalibrationState()
        {
        }

        /// <summary>
        /// Copies the four fields of another state into a new instance.
        /// </summary>
        public AmazonCalibrationState(AmazonCalibrationState data)
        {
            Status = data.Status;
            Iteration = data.Iteration;
            Message = data.Message;
            MessageDetail = data.MessageDetail;
        }

        /// <summary>
        /// For example, iteration 3 while running gives "3 Running " followed by the message and
        /// detail.
        /// </summary>
        public override string ToString() => Iteration + " " + Status + " " + Message + " " + MessageDetail;
    }
}
