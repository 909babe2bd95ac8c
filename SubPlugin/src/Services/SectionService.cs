/*
 * Sends the restaurant sections, their tables and their floor schemas to a remote service over
 * gRPC client-streaming calls, and uploads the schema image bytes separately. The public retrying
 * method wraps one streaming call that sends one DTO per section. The ToDto overloads build those
 * DTOs by flattening each kind of schema element into its protobuf message. In the section DTOs an
 * image appears only as an MD5 checksum, while UploadSchemaImagesAsync streams the actual bytes
 * after hashing them with the same FileUtils.CalculateMd5, so the two can be matched by checksum.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Com.Zenretec.Platform.Protobuf.Dto.Input;
using static Com.Zenretec.Platform.Protobuf.Service.SectionService;
using Google.Protobuf;
using Grpc.Core;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization.Sections;
using Resto.Front.Api.Data.View;
using SubPlugin.Utils;
using FontStyle = Resto.Front.Api.Data.View.FontStyle;

namespace SubPlugin.Services
{
    public class SectionService
    {
        /// <summary>
        /// Largest number of bytes in one chunk message. A 10000-byte image goes out as chunks of
        /// 4096, 4096 and 1808 bytes.
        /// </summary>
        private const int ChunkSize = 4096;

        /// <summary>
        /// Runs the streaming synchronization up to attempts times and stops at the first success.
        /// Each failure is logged and followed by a five-second Thread.Sleep, including after the
        /// final attempt, and the last exception is rethrown once the attempts run out. With
        /// attempts of zero or less the loop never runs, exception stays null, and the method
        /// returns without syncing anything.
        /// </summary>
        public async Task SynchronizeSectionsAsync(int attempts)
        {
            Exception exception = null;

            for (int i = 1; i <= attempts; i++)
            {
                try
                {
                    await SynchronizeSectionsAsync();
                    return;
                }
                catch (Exception ex)
                {
                    LogUtils.LogError($"Synchronization restaurant sections " +
                               $"with schema definitions attempt {i} failed. Error: {ex}");
                    Thread.Sleep(5000);
                    exception = ex;
                }
            }

            if (exception != null) throw exception;
        }

        /// <summary>
        /// Opens a single UpdateSectionsV2 call and writes one DTO per section, then completes the
        /// request stream and awaits the response. A server-side failure reaches the retrying
        /// overload as an exception only through the awaited ResponseAsync.
        /// </summary>
        private async Task SynchronizeSectionsAsync()
        {
            LogUtils.LogInfo($"Start synchronization restaurant sections with schema definitions");
            var client = GrpcUtil.GetGrpcClient(c => new SectionServiceClient(c));
            var sections = PluginContext.Operations.GetRestaurantSections();

            using (var call = client.UpdateSectionsV2(MetaDataUtil.GetHwIdMetadata(SubPlugin.HwId)))
            {
                // ToDto builds the whole list before the first write, including every schema
                // lookup and image checksum. A mapping failure therefore throws before any section
                // is written.
                foreach (var section in ToDto(sections))
                {
                    LogUtils.LogInfo($"Sending restaurant section {section.Name} " +
                               $"with schema definitions");
                    await call.RequestStream.WriteAsync(section);
                }

                await call.RequestStream.CompleteAsync();
                await call.ResponseAsync;
            }

            LogUtils.LogInfo($"Restaurant sections with schema definitions has been synchronized");
        }

        /// <summary>
        /// Streams each schema image to the service with one UploadSchemaFileV1 call per image.
        /// Because it is async void, callers get control back at the first await and cannot observe
        /// failures, so errors are caught and logged here. A failure on one image is logged and the
        /// loop moves on to the next. A failure outside the per-image block, such as reading
        /// sections or schemas, ends the whole run.
        /// </summary>
        public async void UploadSchemaImagesAsync()
        {
            try
            {
                LogUtils.LogInfo($"Start asynchronously uploading schema images");
                var client = GrpcUtil.GetGrpcClient(c => new SectionServiceClient(c));

                var sections = PluginContext.Operations.GetRestaurantSections();
                foreach (var section in sections)
                {
                    var schema = PluginContext.Operations.TryGetSectionSchemaByRestaurantSection(section);
                    if (schema != null)
                    {
                        foreach (var image in schema.ImageElements)
                        {
                            try
                            {
                                var payload = image.Image;
                                var checksum = FileUtils.CalculateMd5(payload);

                                LogUtils.LogInfo($"Sending schema image for section {section.Name} " +
                                           $"with checksum {checksum}");
                                // Each call sends a first message carrying only Info (checksum,
                                // the section id as SchemaId, and the total length), then the
                                // bytes in Chunk messages, then completes the stream.
                                using (var call = client.UploadSchemaFileV1(MetaDataUtil.GetHwIdMetadata(SubPlugin.HwId)))
                                {
                                    await call.RequestStream.WriteAsync(new SchemaFileUploadRequestInDtoV1
                                    {
                                        Info = new SchemaFileUploadRequestInDtoV1.Types.FileInfoInDtoV1
                                        {
                                            Checksum = checksum,
                                            SchemaId = section.Id.ToString(),
                                            ContentLength = payload.Length
                                        }
                                    });

                                    // An empty payload sends no chunk messages, only the Info
                                    // message with ContentLength 0.
                                    var offset = 0;
                                    while (offset < payload.Length)
                                    {
                                        var length = Math.Min(ChunkSize, payload.Length - offset);
                                        await call.RequestStream.WriteAsync(new SchemaFileUploadRequestInDtoV1
                                        {
                                            Chunk = ByteString.CopyFrom(payload, offset, length)
                                        });

                                        offset += length;
                                    }

                                    await call.RequestStream.CompleteAsync();
                                    await call.ResponseAsync;
                                }

                                LogUtils.LogInfo($"Schema image for section {section.Name} " +
                                           $"with checksum {checksum} has been sent");
                            }
                            catch (RpcException ex) when (ex.StatusCode == StatusCode.OK)
                            {
                                // An RpcException with status OK is treated as a skip rather than
                                // an error and is logged at info level.
                                LogUtils.LogInfo($"Uploading schema image for section {section.Name} skipped");
                            }
                            catch (Exception ex)
                            {
                                LogUtils.LogError($"Error occured when try upload image for section {section.Name}. " +
                                            $"Message: {ex.Message}, {ex.StackTrace}");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtils.LogError($"Error occured when try synchronize schema images. " +
                            $"{ex.GetType()}, {ex.Message}, {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Builds one SectionInDtoV2 per section. Its tables are mapped with the section name as
        /// hall and each table's own seating capacity. When the section has a schema, a
        /// SchemaInDtoV1 is attached whose Id repeats the section id and whose element lists come
        /// from the typed overloads below.
        /// </summary>
        private static IEnumerable<SectionInDtoV2> ToDto(IEnumerable<IRestaurantSection> sections)
        {
            var result = new List<SectionInDtoV2>();
            foreach (var section in sections)
            {
                var tables = section.Tables
                    .Select(t => TableService.ToGrpcDto(t, section.Name, t.SeatingCapacity));
                var dto = new SectionInDtoV2
                {
                    Id = section.Id.ToString(),
                    Name = section.Name,
                    Tables = { tables }
                };

                // A section without a schema is still sent, with Schema left unset.
                var schema = PluginContext.Operations.TryGetSectionSchemaByRestaurantSection(section);
                if (schema != null)
                {
                    dto.Schema = new SchemaInDtoV1
                    {
                        Id = section.Id.ToString(),
                        Width = schema.Width,
                        Height = schema.Height,
                        Marks = { ToDto(schema.MarkElements) },
                        Images = { ToDto(schema.ImageElements) },
                        Tables = { ToDto(schema.TableElements) },
                        Rectangles = { ToDto(schema.RectangleElements) },
                        Ellipses = { ToDto(schema.EllipseElements) }
                    };
                }

                result.Add(dto);
            }

            return result;
        }

        /// <summary>
        /// Each label mark keeps its geometry and text, and its colour and font style are converted
        /// by the overloads further down.
        /// </summary>
        private static IEnumerable<SchemaInDtoV1.Types.SchemaMarkInDtoV1> ToDto(IEnumerable<RestaurantSectionMark> marks)
        {
            return marks.Select(mark => new SchemaInDtoV1.Types.SchemaMarkInDtoV1
            {
                X = mark.X,
                Y = mark.Y,
                Z = mark.Z,
                Width = mark.Width,
                Height = mark.Height,
                Angle = mark.Angle,
                Text = mark.Text,
                Color = ToDto(mark.Color),
                Font = new SchemaInDtoV1.Types.SchemaFontInDtoV1
                {
                    Size = mark.Font.Size,
                    FontFamily = mark.Font.FontFamily,
                    FontStyle = ToDto(mark.Font.FontStyle)
                }
            }).ToList();
        }

        /// <summary>
        /// Only the MD5 of the image bytes is stored here. UploadSchemaImagesAsync hashes the same
        /// Image array, so equal checksums link a schema image to its uploaded file.
        /// </summary>
        private static IEnumerable<SchemaInDtoV1.Types.SchemaImageInDtoV1> ToDto(
            IEnumerable<RestaurantSectionImage> images)
        {
            return images.Select(image => new SchemaInDtoV1.Types.SchemaImageInDtoV1
            {
                X = image.X,
                Y = image.Y,
                Z = image.Z,
                Width = image.Width,
                Height = image.Height,
                Angle = image.Angle,
                Checksum = FileUtils.CalculateMd5(image.Image)
            }).ToList();
        }

        private static IEnumerable<SchemaInDtoV1.Types.SchemaTableInDtoV1> ToDto(
            IEnumerable<RestaurantSectionTable> tables)
        {
            // TableService.ToGrpcDto(ITable) finds the hall by scanning every section for the
            // table's id.
            return tables.Select(table => new SchemaInDtoV1.Types.SchemaTableInDtoV1
            {
                X = table.X,
                Y = table.Y,
                Z = table.Z,
                Width = table.Width,
                Height = table.Height,
                Angle = table.Angle,
                Table = TableService.ToGrpcDto(table.Table)
            }).ToList();
        }

        /// <summary>
        /// Rectangles and ellipses share the SchemaDrawItemInDtoV1 shape of geometry plus colour.
        /// Which list an item is placed in is the only thing that tells the two kinds apart.
        /// </summary>
        private static IEnumerable<SchemaInDtoV1.Types.SchemaDrawItemInDtoV1> ToDto(
            IEnumerable<RestaurantSectionRectangle> rectangles)
        {
            return rectangles.Select(rectangle => new SchemaInDtoV1.Types.SchemaDrawItemInDtoV1
            {
                X = rectangle.X,
                Y = rectangle.Y,
                Z = rectangle.Z,
                Width = rectangle.Width,
                Height = rectangle.Height,
                Angle = rectangle.Angle,
                Color = ToDto(rectangle.Color)
            }).ToList();
        }

        private static IEnumerable<SchemaInDtoV1.Types.SchemaDrawItemInDtoV1> ToDto(
            IEnumerable<RestaurantSectionEllipse> ellipses)
        {
            return ellipses.Select(ellipse => new SchemaInDtoV1.Types.SchemaDrawItemInDtoV1
            {
                X = ellipse.X,
                Y = ellipse.Y,
                Z = ellipse.Z,
                Width = ellipse.Width,
                Height = ellipse.Height,
                Angle = ellipse.Angle,
                Color = ToDto(ellipse.Color)
            }).ToList();
        }

        /// <summary>
        /// Maps each listed front API font style to its protobuf counterpart, so StrikeThrouugh
        /// becomes Strikethrough. Any other value falls back to Regular.
        /// </summary>
        private static SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle ToDto(FontStyle style)
        {
            switch (style)
            {
                case FontStyle.Regular:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Regular;
                case FontStyle.Bold:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Bold;
                case FontStyle.Italic:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Italic;
                case FontStyle.StrikeThrouugh:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Strikethrough;
                case FontStyle.Underline:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Underline;
                default:
                    return SchemaInDtoV1.Types.SchemaFontInDtoV1.Types.FontStyle.Regular;
            }
        }

        /// <summary>
        /// Copies the four 8-bit ARGB channels of a System.Drawing.Color into the colour DTO.
        /// </summary>
        private static SchemaInDtoV1.Types.SchemaColorDtoInV1 ToDto(Color color)
        {
            return new SchemaInDtoV1.Types.SchemaColorDtoInV1
            {
                A = color.A,
                R = color.R,
                G = color.G,
                B = color.B
            };
        }
    }
}
