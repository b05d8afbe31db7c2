/*
 * Declares DeclensionCorrection's view DTO converter, relying entirely on the base converter's
 * default mapping.
 */
using Demands.Application.View.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.View;

sealed class DeclensionCorrectionViewDTOConverter 
	: AutomapperViewDTOConverter<DeclensionCorrection, DeclensionCorrectionViewDTO>;
